// Part of the Android stand-in's host (the phone): what the user sees, as text. The top activity's
// class and action-bar title, then each shown view in tree order, indented under its parent:
// "id: Type "text" [state]" (a view with neither id nor text is left out, its children are not;
// list rows read "row N: ..."), the options menu, then the dialog showing over it; then what came
// and went since the last screen: toasts, opened URIs, sounds and vibrations; the notifications
// posted; then notes on the last command ("! ...") and exceptions the UI thread threw.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
    internal sealed class Screen
    {
        private readonly Device device;
        private readonly object gate = new object();
        private readonly List<string> toasts = new List<string>();
        private readonly List<string> openedUris = new List<string>();
        private readonly List<string> events = new List<string>();
        private readonly List<string> notes = new List<string>();
        private readonly List<Dialog> dialogs = new List<Dialog>();

        internal Screen(Device device)
        {
            this.device = device;
        }

        internal void AddToast(string text)
        {
            lock (gate)
                toasts.Add(text);
        }

        internal void AddOpenedUri(string uri)
        {
            lock (gate)
                openedUris.Add(uri);
        }

        /// <summary>A sound played or a vibration, shown as it is.</summary>
        internal void AddEvent(string text)
        {
            lock (gate)
                events.Add(text);
        }

        internal void Note(string text)
        {
            lock (gate)
                notes.Add(text);
        }

        internal void ShowDialog(Dialog dialog)
        {
            lock (gate)
                dialogs.Add(dialog);
        }

        /// <summary>A progress dialog is up: the app is working and the user waits.</summary>
        internal bool ShowsProgress
        {
            get
            {
                lock (gate)
                    return dialogs.Any(d => d is ProgressDialog);
            }
        }

        internal void RemoveDialog(Dialog dialog)
        {
            lock (gate)
                dialogs.Remove(dialog);
        }

        internal void DismissDialogsOf(Activity activity)
        {
            List<Dialog> theirs;
            lock (gate)
                theirs = dialogs.Where(d => d.Owner == activity).ToList();
            theirs.ForEach(d => d.Dismiss());
        }

        /// <summary>The dialog in front of the top activity, if one shows.</summary>
        internal Dialog TopDialog()
        {
            Activity top = device.Stack.InBackground ? null : device.Stack.Top;
            lock (gate)
                return dialogs.LastOrDefault(d => d.Owner == null ? top != null : d.Owner == top);
        }

        internal string Render()
        {
            var lines = new List<string>();
            Activity top = device.Stack.Top;
            if (top == null)
                lines.Add("home screen (no app screen open)");
            else if (device.Stack.InBackground)
                lines.Add("home screen (the app is in the background)");
            else
            {
                string title = top.ActionBarTitle;
                lines.Add(top.GetType().Name + (title == null ? "" : ": " + TextView.Quote(title)));
                try
                {
                    top.Content.Layout();
                }
                catch (Exception e)
                {
                    device.Report(e);
                }
                foreach (View child in top.Content.LaidOutChildren)
                    Walk(child, 1, null, lines);
                if (top.PerformPrepareOptionsMenu())
                {
                    foreach (MenuItemImpl item in top.OptionsMenu.Items.Where(i => i.Visible))
                        lines.Add("menu: " + TextView.Quote(item.Title ?? "") + IdSuffix(item.ItemId) + (item.Enabled ? "" : " [disabled]"));
                }
                Dialog dialog = TopDialog();
                if (dialog != null)
                    lines.AddRange(dialog.Describe());
            }
            lock (gate)
            {
                lines.AddRange(toasts.Select(t => "toast: " + TextView.Quote(t)));
                lines.AddRange(openedUris.Select(u => "opened: " + u));
                lines.AddRange(events);
                lines.AddRange(device.AppContext.NotificationManager.Lines());
                lines.AddRange(notes.Select(n => "! " + n));
                toasts.Clear();
                openedUris.Clear();
                events.Clear();
                notes.Clear();
            }
            return string.Join(Environment.NewLine, lines);
        }

        private string IdSuffix(int id)
        {
            string name = IdName(id);
            return name == null ? "" : " (" + name + ")";
        }

        /// <summary>The name of a view id ("toolbar"; "android:content" for a framework id), or null.</summary>
        internal string IdName(int id)
        {
            if (id == 0)
                return null;
            string key = device.Resources.Table.NameOf(id);
            if (key != null && key.StartsWith("id/", StringComparison.Ordinal))
                return key.Substring(3);
            if (key != null && key.StartsWith("android:id/", StringComparison.Ordinal))
                return "android:" + key.Substring(11);
            return null;
        }

        /// <summary>A view's lines on the screen (a dialog's content), laid out first.</summary>
        internal List<string> Lines(View view, int depth)
        {
            var lines = new List<string>();
            view.Layout();
            Walk(view, depth, null, lines);
            return lines;
        }

        private void Walk(View view, int depth, string prefix, List<string> lines)
        {
            if (view.Visibility != ViewStates.Visible)
                return;
            string id = IdName(view.Id);
            string text = view.Describe();
            if (!view.Enabled)
                text += " [disabled]";
            if (view.Selected)
                text += " [selected]";
            bool shown = id != null || text.Length > 0 || prefix != null;
            if (shown)
            {
                string type = view.ElementName ?? view.GetType().Name;
                lines.Add(new string(' ', 2 * depth) + prefix + (id == null ? "" : id + ": ") + type + (text.Length > 0 ? " " + text.TrimStart() : ""));
            }
            if (view is ViewGroup group)
            {
                foreach (View child in group.LaidOutChildren)
                {
                    int row = group.RowOf(child);
                    Walk(child, shown ? depth + 1 : depth, row >= 0 ? "row " + row + ": " : null, lines);
                }
            }
        }
    }
}
