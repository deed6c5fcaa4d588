// Stand-in for the support library's android.support.v4.app.NotificationCompat: its Builder makes
// the Notification a NotificationManager posts (title, text, tap intent, auto-cancel, sound and
// vibration; icon, lights and channel don't show on the device screen).
using Android.App;
using Android.Content;

namespace Android.Support.V4.App
{
    /// <summary>
    /// Builder setters write straight into one Notification that Build returns, so unlike the
    /// library, which makes a new Notification on each Build, later setter calls change one already
    /// built.
    /// </summary>
    public class NotificationCompat
    {
        public class Builder
        {
            private readonly Notification notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder SetContentTitle(string title)
            {
                notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Text = text;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                notification.ContentIntent = intent;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                notification.AutoCancel = autoCancel;
                return this;
            }

            public Builder SetSound(global::Android.Net.Uri sound)
            {
                notification.Sound = sound != null;
                return this;
            }

            public Builder SetVibrate(long[] pattern)
            {
                notification.Vibrate = pattern != null && pattern.Length > 0;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                return this;
            }

            public Builder SetLights(int argb, int onMs, int offMs)
            {
                return this;
            }

            public Builder SetChannelId(string channelId)
            {
                return this;
            }

            public Notification Build()
            {
                return notification;
            }
        }
    }
}
