// Stand-in for Android's android.widget.Button: a clickable TextView.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class Button : TextView
    {
        public Button(Context context) : this(context, null)
        {
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Clickable unless the layout says otherwise (a radio button inside a list row).
            Clickable = !(attrs is XmlAttributeSet a) || (a.Bool(a.Android("clickable")) ?? true);
        }
    }
}
