// Stand-in for Android's android.widget.RadioGroup: a LinearLayout whose RadioButtons are
// exclusive (checking one unchecks the rest).
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : this(context, null)
        {
        }

        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal void OnChildChecked(RadioButton checkedButton)
        {
            for (int i = 0; i < ChildCount; i++)
            {
                if (GetChildAt(i) is RadioButton other && other != checkedButton)
                    other.Checked = false;
            }
        }
    }
}
