// Stand-in for Android's android.view.ViewParent: what a view's Parent is (a ViewGroup).
namespace Android.Views
{
    public interface IViewParent
    {
        /// <summary>Asks the parent (and its parents) not to take the current touch from the child,
        /// e.g. so that an inner list scrolls instead of the scroll view around it.</summary>
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }
}
