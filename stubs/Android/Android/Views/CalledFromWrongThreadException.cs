// Stand-in for Android's ViewRootImpl.CalledFromWrongThreadException: a view in a window touched
// from a thread other than the UI thread.
namespace Android.Views
{
    public class CalledFromWrongThreadException : Java.Lang.Exception
    {
        public CalledFromWrongThreadException() : base("Only the original thread that created a view hierarchy can touch its views.")
        {
        }
    }
}
