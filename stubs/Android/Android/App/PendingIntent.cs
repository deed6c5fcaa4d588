// Stand-in for Android's android.app.PendingIntent: an Intent handed to someone else (a library's
// redirect receiver, a notification) to start later as if the app had started it. Send starts the
// activity as a start from outside an activity does (the Intent's own flags, plus NewTask, so
// SingleTop/ClearTop reach an instance already there through OnNewIntent), with the sender's
// fill-in Intent's extras added to a copy.
using Android.Content;
using Android.Host;

namespace Android.App
{
    public sealed class PendingIntent : Java.Lang.Object
    {
        private readonly Intent intent;

        private PendingIntent(Intent intent)
        {
            this.intent = intent;
        }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(new Intent(intent));
        }

        public void Send(Context context, int code, Intent fillIn)
        {
            var started = new Intent(intent);
            if (fillIn != null)
                started.FillIn(fillIn);
            started.AddFlags(ActivityFlags.NewTask);
            Device.Current.Stack.Start(started, null, -1);
        }
    }
}
