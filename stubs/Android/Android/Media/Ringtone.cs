// Stand-in for Android's android.media.Ringtone: playing it shows on the device screen as
// "sound: URI".
using Android.Host;

namespace Android.Media
{
    public class Ringtone : Java.Lang.Object
    {
        private readonly global::Android.Net.Uri uri;

        internal Ringtone(global::Android.Net.Uri uri)
        {
            this.uri = uri;
        }

        public void Play()
        {
            Device.Current.Screen.AddEvent("sound: " + uri);
        }
    }
}
