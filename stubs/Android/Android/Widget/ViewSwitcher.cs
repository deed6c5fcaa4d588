// Stand-in for Android's android.widget.ViewSwitcher: a ViewAnimator of two children.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Refuses a third child with IllegalStateException, as Android's ViewSwitcher does.
    /// </summary>
    public class ViewSwitcher : ViewAnimator
    {
        public ViewSwitcher(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override void AddView(View child, int index)
        {
            if (ChildCount >= 2)
                throw new Java.Lang.IllegalStateException("Can't add more than 2 views to a ViewSwitcher");
            base.AddView(child, index);
        }
    }
}
