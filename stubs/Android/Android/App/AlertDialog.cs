// Stand-in for Android's android.app.AlertDialog and its Builder: a title, a message, a list of
// items (SetAdapter) or a view of the app's (SetView), and up to two buttons (negative, positive,
// left to right). A button's click handler gets the DialogButtonType value as
// Which, an item's its position; then the dialog is dismissed. A disabled button takes no tap.
// A choice list (SetSingleChoiceItems, SetMultiChoiceItems) shows each item checked or not; a tap
// checks the item (toggles it, for multi-choice) and calls the handler, and the dialog stays.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class AlertDialog : Dialog
    {
        private readonly SortedDictionary<DialogButtonType, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons =
            new SortedDictionary<DialogButtonType, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

        private readonly Dictionary<DialogButtonType, Button> buttonViews = new Dictionary<DialogButtonType, Button>();
        private View customView;
        private ListView itemList;

        protected AlertDialog(Context context) : base(context)
        {
        }

        /// <summary>The dialog's list of items, or the app's view, shown between title and buttons.</summary>
        internal override View ContentView => (View)itemList ?? customView;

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
            buttonViews[which] = new Button(Context) { Text = text };
        }

        public void SetView(View view)
        {
            customView = view;
        }

        internal void SetAdapter(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler)
        {
            itemList = new ListView(Context) { Adapter = adapter };
            itemList.ItemClick += (s, e) =>
            {
                handler?.Invoke(this, new DialogClickEventArgs(e.Position));
                Dismiss();
            };
        }

        /// <summary>A list to choose one item of, or several (multiple); a tap checks the row
        /// (toggles it, if multiple) and calls the handler with its position and whether it is
        /// checked now. The dialog stays.</summary>
        internal void SetChoiceItems(string[] items, bool[] checkedItems, bool multiple, Action<int, bool> handler)
        {
            var adapter = new ChoiceAdapter(Context, items, checkedItems);
            itemList = new ListView(Context) { Adapter = adapter };
            itemList.ItemClick += (s, e) =>
            {
                bool now = !multiple || !adapter.IsChecked(e.Position);
                adapter.Check(e.Position, now, multiple);
                handler?.Invoke(e.Position, now);
            };
        }

        /// <summary>The button of a DialogButtonType value, once the dialog shows (else null).</summary>
        public Button GetButton(int whichButton)
        {
            return IsShowing && buttonViews.TryGetValue((DialogButtonType)whichButton, out Button button) ? button : null;
        }

        private void Click(DialogButtonType which)
        {
            if (!buttonViews[which].Enabled)
            {
                Host.Device.Current.Screen.Note("the button " + buttons[which].Key + " is disabled");
                return;
            }
            buttons[which].Value?.Invoke(this, new DialogClickEventArgs((int)which));
            Dismiss();
        }

        internal override IEnumerable<string> Describe()
        {
            yield return "dialog: " + (Title == null ? "" : "\"" + Title + "\"");
            if (Message != null)
                yield return "  " + Message.Replace("\n", "\n  ");
            if (ContentView != null)
            {
                foreach (string line in Host.Device.Current.Screen.Lines(ContentView, 1))
                    yield return line;
            }
            if (buttons.Count > 0)
                yield return "  " + string.Join(" ", buttons.Keys.Select(k => "[" + buttons[k].Key + (buttonViews[k].Enabled ? "" : " (disabled)") + "]"));
        }

        /// <summary>The buttons, then the list's items by their text.</summary>
        internal override IEnumerable<KeyValuePair<string, Action>> Buttons =>
            buttons.Select(b => new KeyValuePair<string, Action>(b.Value.Key, () => Click(b.Key))).Concat(Items()).ToList();

        private IEnumerable<KeyValuePair<string, Action>> Items()
        {
            if (itemList == null)
                yield break;
            itemList.Layout();
            foreach (View row in itemList.LaidOutChildren)
            {
                int position = itemList.PositionOf(row);
                string text = RowText(row);
                if (text != null)
                    yield return new KeyValuePair<string, Action>(text, () => itemList.PerformItemClick(row, position, itemList.IdAt(position)));
            }
        }

        /// <summary>The text of a list row: its first TextView's.</summary>
        private static string RowText(View row)
        {
            if (row is TextView text)
                return text.Text;
            if (row is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    string found = RowText(group.GetChildAt(i));
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>The rows of a choice list: the items as CheckedTextViews.</summary>
        private sealed class ChoiceAdapter : BaseAdapter
        {
            private readonly Context context;
            private readonly string[] items;
            private readonly bool[] checkedItems;

            internal ChoiceAdapter(Context context, string[] items, bool[] checkedItems)
            {
                this.context = context;
                this.items = items;
                this.checkedItems = checkedItems;
            }

            public override int Count => items.Length;

            public override Java.Lang.Object GetItem(int position)
            {
                return items[position];
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var row = convertView as CheckedTextView ?? new CheckedTextView(context, null);
                row.Text = items[position];
                row.Checked = checkedItems[position];
                return row;
            }

            internal bool IsChecked(int position)
            {
                return checkedItems[position];
            }

            /// <summary>Sets an item's state; checking one of a single-choice list unchecks the others.</summary>
            internal void Check(int position, bool value, bool multiple)
            {
                if (!multiple)
                    Array.Clear(checkedItems, 0, checkedItems.Length);
                checkedItems[position] = value;
                NotifyDataSetChanged();
            }
        }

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

            public Builder SetView(View view)
            {
                return Step(d => d.SetView(view));
            }

            /// <summary>A list of the adapter's items; a tap on one calls the handler with its
            /// position as Which and dismisses the dialog.</summary>
            public Builder SetAdapter(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler)
            {
                return Step(d => d.SetAdapter(adapter, handler));
            }

            /// <summary>A list of the items, the checkedItem'th checked (-1: none); a tap checks an
            /// item and calls the handler with its position as Which.</summary>
            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                return Step(d => d.SetChoiceItems(items, items.Select((item, i) => i == checkedItem).ToArray(), false,
                    (which, isChecked) => handler?.Invoke(d, new DialogClickEventArgs(which))));
            }

            /// <summary>A list of the items, those of checkedItems checked; a tap toggles an item and
            /// calls the handler. The array given is not changed (Xamarin passes Java a copy).</summary>
            public Builder SetMultiChoiceItems(string[] items, bool[] checkedItems, EventHandler<DialogMultiChoiceClickEventArgs> handler)
            {
                return Step(d => d.SetChoiceItems(items, checkedItems == null ? new bool[items.Length] : (bool[])checkedItems.Clone(), true,
                    (which, isChecked) => handler?.Invoke(d, new DialogMultiChoiceClickEventArgs(which, isChecked))));
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return Step(d => d.SetButton(DialogButtonType.Positive, text, handler));
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return Step(d => d.SetButton(DialogButtonType.Negative, text, handler));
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
