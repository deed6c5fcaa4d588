// Stand-in for Xamarin's Android.Content.DialogClickEventArgs: which dialog button (a
// DialogButtonType value) or list item was clicked.
using System;

namespace Android.Content
{
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}
