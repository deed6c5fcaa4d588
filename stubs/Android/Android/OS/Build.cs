// Stand-in for Android's android.os.Build: the phone's Android version (API level 28, Android 9).
namespace Android.OS
{
    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }
}
