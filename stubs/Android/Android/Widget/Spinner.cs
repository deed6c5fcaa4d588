// Stand-in for Android's android.widget.Spinner: an AbsSpinner that a tap opens. Its drop-down
// list shows over the screen with a row per item (the adapter's GetDropDownView; a row of no
// height or not shown can't be seen or picked); tapping a row's text selects it and closes the
// list, back closes it without a change.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class Spinner : AbsSpinner
    {
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Clickable = true;
        }

        public override bool PerformClick()
        {
            base.PerformClick();
            if (Adapter == null || Adapter.Count == 0)
                return false;
            new DropDown(this).Show();
            return true;
        }

        /// <summary>The text a drop-down row shows, or null when it can't be seen.</summary>
        private static string RowText(View row)
        {
            if (row == null || row.Visibility != ViewStates.Visible)
                return null;
            if (row is TextView text)
                return text.Height == 0 ? null : text.Text;
            if (row is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    string s = RowText(group.GetChildAt(i));
                    if (s != null)
                        return s;
                }
            }
            return null;
        }

        private sealed class DropDown : Dialog
        {
            private readonly Spinner spinner;
            private readonly List<KeyValuePair<string, int>> rows = new List<KeyValuePair<string, int>>();

            internal DropDown(Spinner spinner) : base(spinner.Context)
            {
                this.spinner = spinner;
                for (int i = 0; i < spinner.Adapter.Count; i++)
                {
                    string text = RowText(spinner.Adapter.GetDropDownView(i, null, spinner));
                    if (text != null)
                        rows.Add(new KeyValuePair<string, int>(text, i));
                }
            }

            internal override IEnumerable<string> Describe()
            {
                yield return "drop-down list:";
                yield return "  " + string.Join(" ", rows.Select(r => "[" + r.Key + "]" + (r.Value == spinner.SelectedItemPosition ? "*" : "")));
            }

            internal override IEnumerable<KeyValuePair<string, Action>> Buttons =>
                rows.Select(r => new KeyValuePair<string, Action>(r.Key, () =>
                {
                    spinner.SetSelection(r.Value);
                    Dismiss();
                })).ToList();
        }
    }
}
