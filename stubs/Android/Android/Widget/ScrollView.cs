// Stand-in for Android's android.widget.ScrollView: a scrolling frame around one child. The device
// screen lists every child, so placement plays no part.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ScrollView : FrameLayout
    {

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
