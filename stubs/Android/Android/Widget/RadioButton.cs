// Stand-in for Android's android.widget.RadioButton: a CompoundButton that a click only checks;
// checking one unchecks the others of its RadioGroup.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : this(context, null)
        {
        }

        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override bool Checked
        {
            get
            {
                return base.Checked;
            }
            set
            {
                base.Checked = value;
                if (value && ParentGroup is RadioGroup group)
                    group.OnChildChecked(this);
            }
        }

        public override void Toggle()
        {
            if (!Checked)
                Checked = true;
        }
    }
}
