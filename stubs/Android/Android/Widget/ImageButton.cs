// Stand-in for Android's android.widget.ImageButton: a clickable ImageView.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : this(context, null)
        {
        }

        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Android also makes it focusable.
            Clickable = true;
        }
    }
}
