// Stand-in for Android's android.widget.RelativeLayout: children placed relative to each other. The device
// screen lists every child, so placement plays no part.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : this(context, null)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
