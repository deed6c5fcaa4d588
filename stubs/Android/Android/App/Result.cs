// Stand-in for Android's Activity.RESULT_* codes (Xamarin's Android.App.Result), with their values.
namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }
}
