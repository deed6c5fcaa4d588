// Stand-in for Android's android.widget.TextView: its text (android:text), hint, error and paint
// flags; setting the text raises BeforeTextChanged and TextChanged as a TextWatcher sees them.
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public class TextView : View
    {
        private string text = "";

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
                BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, old.Length, now.Length));
                text = now;
                TextChanged?.Invoke(this, new TextChangedEventArgs(now, 0, old.Length, now.Length));
            }
        }

        public string Hint { get; set; }

        /// <summary>The error shown at the field, or null for none.</summary>
        public string Error { get; set; }

        public PaintFlags PaintFlags { get; set; }

        internal Color TextColor { get; private set; }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        internal void OnEditorAction(ImeAction actionId)
        {
            EditorAction?.Invoke(this, new EditorActionEventArgs(actionId));
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(ImeAction actionId)
            {
                ActionId = actionId;
            }

            public ImeAction ActionId { get; }

            public bool Handled { get; set; } = true;
        }

        public void SetTextColor(Color color)
        {
            TextColor = color;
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
    }
}
