// Stand-in for Xamarin's Android.OS.BuildVersionCodes: API levels.
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        P = 28,
    }
}
