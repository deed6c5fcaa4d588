// Stand-in for Android's android.widget.FrameLayout: children stacked in one frame (also the activity's content root). The device
// screen lists every child, so placement plays no part.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : this(context, null)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
