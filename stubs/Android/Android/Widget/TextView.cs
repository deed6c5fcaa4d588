// Stand-in for Android's android.widget.TextView: its text (android:text), hint, error, paint
// flags and height; setting the text raises
// BeforeTextChanged and TextChanged and calls the added TextWatchers (before, on, after), which
// may change the text again.
// Typed text (the device's `type`) hides the error unless a handler set one meanwhile.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private string text = "";
        private readonly List<ITextWatcher> watchers = new List<ITextWatcher>();

        public TextView(Context context) : this(context, null)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs is XmlAttributeSet a)
            {
                text = a.Text(a.Android("text")) ?? "";
                Hint = a.Text(a.Android("hint"));
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                CheckThread();
                string old = text;
                string now = value ?? "";
                BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0));
                var editable = new Editable(this);
                foreach (ITextWatcher w in watchers.ToArray())
                    w.BeforeTextChanged(editable, 0, old.Length, now.Length);
                text = now;
                TextChanged?.Invoke(this, new TextChangedEventArgs(now, 0));
                foreach (ITextWatcher w in watchers.ToArray())
                    w.OnTextChanged(editable, 0, old.Length, now.Length);
                foreach (ITextWatcher w in watchers.ToArray())
                    w.AfterTextChanged(editable);
            }
        }

        public void AddTextChangedListener(ITextWatcher watcher)
        {
            watchers.Add(watcher);
        }

        /// <summary>The height in pixels set with SetHeight, or -1 for the layout's own.</summary>
        internal int Height { get; private set; } = -1;

        public void SetHeight(int pixels)
        {
            CheckThread();
            Height = pixels;
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            CheckThread();
        }

        public string Hint { get; set; }

        private string error;

        /// <summary>The error shown at the field, or null for none.</summary>
        public string Error
        {
            get
            {
                return error;
            }
            set
            {
                error = value;
                ErrorWasChanged = true;
            }
        }

        /// <summary>Set whenever Error is set: typing hides an error only when no handler set it
        /// during the change (Android's hideErrorIfUnchanged).</summary>
        internal bool ErrorWasChanged { get; set; }

        public PaintFlags PaintFlags { get; set; }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        internal void OnEditorAction()
        {
            EditorAction?.Invoke(this, new EditorActionEventArgs());
        }

        public class EditorActionEventArgs : EventArgs
        {
            public bool Handled { get; set; } = true;
        }

        public void SetTextColor(Color color)
        {
        }

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            CheckThread();
        }

        internal override string Describe()
        {
            string shown = text.Length > 0 || Hint == null ? Quote(text) : "hint " + Quote(Hint);
            return Error == null ? shown : shown + " [error: " + Error + "]";
        }

        internal static string Quote(string s)
        {
            return "\"" + s.Replace("\n", "\\n") + "\"";
        }

        /// <summary>The view's text as a TextWatcher gets it: changing it sets the view's text.</summary>
        private sealed class Editable : Java.Lang.Object, IEditable
        {
            private readonly TextView owner;

            internal Editable(TextView owner)
            {
                this.owner = owner;
            }

            public int Length()
            {
                return owner.text.Length;
            }

            public IEditable Replace(int st, int en, string replacement)
            {
                string current = owner.text;
                owner.Text = current.Substring(0, st) + (replacement ?? "") + current.Substring(en);
                return this;
            }

            public override string ToString()
            {
                return owner.text;
            }
        }
    }
}
