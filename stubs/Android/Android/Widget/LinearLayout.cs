// Stand-in for Android's android.widget.LinearLayout: children in a row or column
// (android:orientation).
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : this(context, null)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs is XmlAttributeSet a && a.Android("orientation") == "vertical")
                Orientation = Orientation.Vertical;
        }

        public Orientation Orientation { get; set; }
    }
}
