// Stand-in for Android's PendingIntent FLAG_* values (Xamarin's Android.App.PendingIntentFlags).
// The stand-in makes a new PendingIntent each time, which is what UpdateCurrent asks for.
using System;

namespace Android.App
{
    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x08000000,
    }
}
