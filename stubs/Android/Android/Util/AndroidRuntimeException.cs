// Stand-in for Android's android.util.AndroidRuntimeException: the framework refusing a call
// (an activity started from a non-activity context without NEW_TASK).
namespace Android.Util
{
    public class AndroidRuntimeException : Java.Lang.Exception
    {
        public AndroidRuntimeException(string message) : base(message)
        {
        }
    }
}
