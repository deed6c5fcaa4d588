// Stand-in for Android's android.content.ActivityNotFoundException: thrown by StartActivity when
// no activity of the app's manifest matches the Intent.
namespace Android.Content
{
    public class ActivityNotFoundException : Java.Lang.Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }
}
