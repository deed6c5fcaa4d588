// Stand-in for Android's Intent FLAG_ACTIVITY_* values (Xamarin's Android.Content.ActivityFlags),
// with the framework's numeric values.
using System;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        ClearTask = 0x00008000,
    }
}
