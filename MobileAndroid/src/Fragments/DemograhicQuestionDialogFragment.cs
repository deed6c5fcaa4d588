using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Mobile.DOL.Common;

namespace Mobile.Android.Fragments
{
    /// <summary>
    /// One demographic question as a dialog: its choices (_demographicAnswers) as a list with the
    /// current answer (_selectedAnswer) checked. A single-choice pick raises AnswerChanged at once;
    /// a multi-select question is changed with the checks and raises it on OK. The answer raised is
    /// a new object with the question's Name; the one handed in is not changed.
    /// </summary>
    public class DemograhicQuestionDialogFragment : global::Android.Support.V4.App.DialogFragment
    {
        /// <summary>
        /// The question's choices.
        /// </summary>
        public List<string> _demographicAnswers;
        public DemographicAnswer _selectedAnswer;
        public bool _multiSelect;
        public string _dialogTitle;

        public event EventHandler<DemographicAnswer> AnswerChanged;

        public static DemograhicQuestionDialogFragment newInstance()
        {
            return new DemograhicQuestionDialogFragment();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var values = (_demographicAnswers ?? new List<string>()).ToArray();
            var current = _selectedAnswer?.ValueAsList ?? new List<string>();

            var builder = new AlertDialog.Builder(Activity);
            builder.SetTitle(_dialogTitle);

            if (_multiSelect)
            {
                var checkedItems = values.Select(x => current.Contains(x)).ToArray();
                builder.SetMultiChoiceItems(values, checkedItems, (sender, e) =>
                {
                    checkedItems[e.Which] = e.IsChecked;
                });
                builder.SetPositiveButton(GetString(Resource.String.dialog_button_ok), (sender, e) =>
                {
                    OnAnswerChanged(values.Where((x, i) => checkedItems[i]));
                });
                builder.SetNegativeButton(GetString(Resource.String.text_cancel), (EventHandler<global::Android.Content.DialogClickEventArgs>)null);
            }
            else
            {
                builder.SetSingleChoiceItems(values, Array.IndexOf(values, current.FirstOrDefault()), (sender, e) =>
                {
                    OnAnswerChanged(new[] { values[e.Which] });
                });
            }

            return builder.Create();
        }

        void OnAnswerChanged(IEnumerable<string> values)
        {
            AnswerChanged?.Invoke(this, new DemographicAnswer() { Name = _selectedAnswer?.Name, ValueAsList = values.ToList() });
        }
    }
}
