// Stand-in for Xamarin's Android.Text.TextChangedEventArgs: a TextWatcher's before/on text-changed
// call as an event argument (the text and where the change starts).
using System;
using System.Collections.Generic;

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start)
        {
            Text = text;
            Start = start;
        }

        public IEnumerable<char> Text { get; }

        public int Start { get; }
    }
}
