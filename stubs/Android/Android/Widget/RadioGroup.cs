// Stand-in for Android's android.widget.RadioGroup: a LinearLayout whose RadioButtons are
// exclusive (checking one unchecks the rest). It knows the checked button's id (-1 for none, or
// the one the layout checks) and raises CheckedChange when a button is checked by a click or by
// Check(id).
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class RadioGroup : LinearLayout
    {
        private int checkedId = -1;
        private bool protectFromCheckedChange;


        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public override void AddView(View child, int index)
        {
            base.AddView(child, index);
            if (child is RadioButton button && button.Checked)
            {
                protectFromCheckedChange = true;
                UncheckOthers(button);
                protectFromCheckedChange = false;
                checkedId = button.Id;
            }
        }

        /// <summary>Checks the button with this id (-1 clears the group).</summary>
        public void Check(int id)
        {
            if (id != -1 && id == checkedId)
                return;
            protectFromCheckedChange = true;
            if (checkedId != -1 && FindViewById<View>(checkedId) is RadioButton old)
                old.Checked = false;
            if (id != -1 && FindViewById<View>(id) is RadioButton now)
                now.Checked = true;
            protectFromCheckedChange = false;
            SetCheckedId(id);
        }

        internal void OnChildChecked(RadioButton checkedButton)
        {
            if (protectFromCheckedChange)
                return;
            protectFromCheckedChange = true;
            UncheckOthers(checkedButton);
            protectFromCheckedChange = false;
            SetCheckedId(checkedButton.Id);
        }

        private void UncheckOthers(RadioButton checkedButton)
        {
            for (int i = 0; i < ChildCount; i++)
            {
                if (GetChildAt(i) is RadioButton other && other != checkedButton)
                    other.Checked = false;
            }
        }

        private void SetCheckedId(int id)
        {
            checkedId = id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId)
            {
                CheckedId = checkedId;
            }

            public int CheckedId { get; }
        }
    }
}
