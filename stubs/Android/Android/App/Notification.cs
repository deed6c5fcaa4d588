// Stand-in for Android's android.app.Notification: what a posted notification shows and the
// intent its tap sends.
namespace Android.App
{
    public sealed class Notification : Java.Lang.Object
    {
        internal string Title { get; set; }

        internal string Text { get; set; }

        internal PendingIntent ContentIntent { get; set; }

        internal bool AutoCancel { get; set; }

        internal bool Sound { get; set; }

        internal bool Vibrate { get; set; }
    }
}
