// Stand-in for Android's ActivityInfo.SCREEN_ORIENTATION_* values (Xamarin's
// Android.Content.PM.ScreenOrientation). The device screen has no orientation; kept as declared.
namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1,
    }
}
