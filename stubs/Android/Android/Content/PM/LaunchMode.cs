// Stand-in for Android's ActivityInfo.LAUNCH_* values (Xamarin's Android.Content.PM.LaunchMode):
// SingleTop delivers a new Intent to an instance already on top instead of stacking another.
namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
    }
}
