// Stand-in for Android's android.os.Vibrator (the "vibrator" system service): a vibration shows on
// the device screen as "vibration: PATTERN ms" (off/on times).
using Android.Host;

namespace Android.OS
{
    public class Vibrator : Java.Lang.Object
    {
        internal Vibrator()
        {
        }

        public void Vibrate(long[] pattern, int repeat)
        {
            Device.Current.Screen.AddEvent("vibration: " + string.Join(", ", pattern) + " ms");
        }
    }
}
