// Stand-in for Android's android.widget.ImageView: a view showing a drawable (nothing to show on
// the device's text screen beyond its id).
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context) : this(context, null)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
