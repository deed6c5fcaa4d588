// Stand-in for Android's android.widget.EditText: a TextView the user types into (the device's
// `type` command sets its text, raising the text events).
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class EditText : TextView
    {
        public EditText(Context context) : this(context, null)
        {
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
