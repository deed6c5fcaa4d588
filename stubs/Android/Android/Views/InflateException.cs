// Stand-in for Android's android.view.InflateException: a layout element the inflater can't build.
namespace Android.Views
{
    public class InflateException : Java.Lang.Exception
    {
        public InflateException(string message) : base(message)
        {
        }
    }
}
