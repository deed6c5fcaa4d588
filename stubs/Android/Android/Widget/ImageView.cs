// Stand-in for Android's android.widget.ImageView: a view showing a drawable; the device's text
// screen shows the drawable's name.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        private Drawable drawable;

        public void SetImageDrawable(Drawable drawable)
        {
            CheckThread();
            this.drawable = drawable;
        }

        internal override string Describe()
        {
            return drawable == null ? "" : drawable.Name;
        }
    }
}
