// Stand-in for Xamarin's Android.Content.DialogMultiChoiceClickEventArgs: which item of a
// multi-choice dialog list was clicked, and whether it is checked now.
using System;

namespace Android.Content
{
    public class DialogMultiChoiceClickEventArgs : EventArgs
    {
        public DialogMultiChoiceClickEventArgs(int which, bool isChecked)
        {
            Which = which;
            IsChecked = isChecked;
        }

        public int Which { get; }

        public bool IsChecked { get; }
    }
}
