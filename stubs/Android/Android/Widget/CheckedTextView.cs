// Stand-in for Android's android.widget.CheckedTextView: a TextView row of a choice list (the
// framework's simple_spinner_dropdown_item is one, and the rows of a choice dialog); a checked one
// reads "[checked]" on the screen.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class CheckedTextView : TextView
    {
        private bool isChecked;

        public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs is XmlAttributeSet a)
                isChecked = a.Bool(a.Android("checked")) ?? false;
        }

        public bool Checked
        {
            get
            {
                return isChecked;
            }
            set
            {
                CheckThread();
                isChecked = value;
            }
        }

        internal override string Describe()
        {
            return isChecked ? base.Describe() + " [checked]" : base.Describe();
        }
    }
}
