// Stand-in for Android's android.app.AlertDialog and its Builder: a title, a message and up to
// three buttons (neutral, negative, positive, left to right). A button's click handler gets the
// DialogButtonType value as Which, then the dialog is dismissed.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.App
{
    public class AlertDialog : Dialog
    {
        private readonly SortedDictionary<DialogButtonType, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons =
            new SortedDictionary<DialogButtonType, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

        protected AlertDialog(Context context) : base(context)
        {
        }

        internal string Title { get; set; }

        internal string Message { get; private set; }

        public void SetTitle(string title)
        {
            Title = title;
        }

        public void SetMessage(string message)
        {
            Message = message;
        }

        internal void SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            buttons[which] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
        }

        private void Click(DialogButtonType which)
        {
            buttons[which].Value?.Invoke(this, new DialogClickEventArgs((int)which));
            Dismiss();
        }

        internal override IEnumerable<string> Describe()
        {
            yield return "dialog: " + (Title == null ? "" : "\"" + Title + "\"");
            if (Message != null)
                yield return "  " + Message.Replace("\n", "\n  ");
            if (buttons.Count > 0)
                yield return "  " + string.Join(" ", buttons.Values.Select(b => "[" + b.Key + "]"));
        }

        internal override IEnumerable<KeyValuePair<string, Action>> Buttons =>
            buttons.Select(b => new KeyValuePair<string, Action>(b.Value.Key, () => Click(b.Key))).ToList();

        public class Builder : Java.Lang.Object
        {
            private readonly Context context;
            private readonly List<Action<AlertDialog>> steps = new List<Action<AlertDialog>>();

            public Builder(Context context)
            {
                this.context = context;
            }

            private Builder Step(Action<AlertDialog> step)
            {
                steps.Add(step);
                return this;
            }

            public Builder SetTitle(string title)
            {
                return Step(d => d.Title = title);
            }

            public Builder SetTitle(int titleId)
            {
                return SetTitle(context.GetString(titleId));
            }

            public Builder SetMessage(string message)
            {
                return Step(d => d.SetMessage(message));
            }

            public Builder SetMessage(int messageId)
            {
                return SetMessage(context.GetString(messageId));
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return Step(d => d.SetButton(DialogButtonType.Positive, text, handler));
            }

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetPositiveButton(context.GetString(textId), handler);
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return Step(d => d.SetButton(DialogButtonType.Negative, text, handler));
            }

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetNegativeButton(context.GetString(textId), handler);
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return Step(d => d.SetButton(DialogButtonType.Neutral, text, handler));
            }

            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetNeutralButton(context.GetString(textId), handler);
            }

            public Builder SetCancelable(bool cancelable)
            {
                return Step(d => d.SetCancelable(cancelable));
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context);
                foreach (var step in steps)
                    step(dialog);
                return dialog;
            }

            public AlertDialog Show()
            {
                AlertDialog dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
