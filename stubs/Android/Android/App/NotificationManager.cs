// Stand-in for Android's android.app.NotificationManager: the app's posted notifications by id, in
// the phone's notification shade (shown on the device screen) until cancelled or, when they
// auto-cancel, tapped; a tap sends the notification's intent.
using System.Collections.Generic;
using System.Linq;

namespace Android.App
{
    public sealed class NotificationManager : Java.Lang.Object
    {
        private readonly SortedDictionary<int, Notification> posted = new SortedDictionary<int, Notification>();

        internal NotificationManager()
        {
        }

        public void Notify(int id, Notification notification)
        {
            lock (posted)
                posted[id] = notification;
        }

        public void Cancel(int id)
        {
            lock (posted)
                posted.Remove(id);
        }

        internal List<string> Lines()
        {
            lock (posted)
                return posted.Select(p => "notification " + p.Key + ": " + Widget.TextView.Quote(p.Value.Title ?? "") + " " + Widget.TextView.Quote(p.Value.Text ?? "")
                    + (p.Value.Sound ? " [sound]" : "") + (p.Value.Vibrate ? " [vibration]" : "")).ToList();
        }

        /// <summary>The user taps the notification with this text or title; false when none shows.</summary>
        internal bool Tap(string text)
        {
            KeyValuePair<int, Notification> hit;
            lock (posted)
            {
                hit = posted.LastOrDefault(p => p.Value.Text == text || p.Value.Title == text);
                if (hit.Value == null)
                    return false;
                if (hit.Value.AutoCancel)
                    posted.Remove(hit.Key);
            }
            hit.Value.ContentIntent?.Send(null, 0, null);
            return true;
        }
    }
}
