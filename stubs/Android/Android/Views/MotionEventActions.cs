// Stand-in for Xamarin's Android.Views.MotionEventActions: MotionEvent's ACTION_* constants.
namespace Android.Views
{
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
    }
}
