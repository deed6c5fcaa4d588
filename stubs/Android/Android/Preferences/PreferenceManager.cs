// Stand-in for Android's android.preference.PreferenceManager: the app's default
// SharedPreferences, named "<package>_preferences" as on Android.
using Android.Content;

namespace Android.Preferences
{
    public sealed class PreferenceManager : Java.Lang.Object
    {
        private PreferenceManager()
        {
        }

        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            return context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
        }
    }
}
