// Stand-in for Android's android.view.MotionEvent: one step of a touch (the finger going down,
// moving, lifting), as a view's Touch handlers and OnTouchEvent get it.
namespace Android.Views
{
    public sealed class MotionEvent : Java.Lang.Object
    {
        internal MotionEvent(MotionEventActions action)
        {
            Action = action;
        }

        public MotionEventActions Action { get; }
    }
}
