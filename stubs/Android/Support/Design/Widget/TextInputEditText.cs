// Stand-in for the design support library's android.support.design.widget.TextInputEditText: an
// EditText meant to sit in a TextInputLayout (its hint is the field's label).
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public class TextInputEditText : EditText
    {
        public TextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
