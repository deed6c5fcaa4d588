// Stand-in for Android's PendingIntent FLAG_* values (Xamarin's Android.App.PendingIntentFlags);
// the app passes none yet (0).
using System;

namespace Android.App
{
    [Flags]
    public enum PendingIntentFlags
    {
    }
}
