// Stand-in for Android's android.media.RingtoneManager: the phone's default notification sound, as
// the settings URI Android gives for it, and a Ringtone that plays it.
namespace Android.Media
{
    public class RingtoneManager : Java.Lang.Object
    {
        public static global::Android.Net.Uri GetDefaultUri(RingtoneType type)
        {
            return global::Android.Net.Uri.Parse("content://settings/system/notification_sound");
        }

        public static Ringtone GetRingtone(Content.Context context, global::Android.Net.Uri uri)
        {
            return new Ringtone(uri);
        }
    }
}
