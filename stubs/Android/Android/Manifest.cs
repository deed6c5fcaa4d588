// Stand-in for Xamarin's Android.Manifest: the names of the permissions an app's manifest asks for
// (<uses-permission android:name="..."/>).
namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
            public const string RecordAudio = "android.permission.RECORD_AUDIO";
        }
    }
}
