// Stand-in for Android's android.widget.CompoundButton: a two-state button (android:checked);
// a click toggles it, and a change of state raises CheckedChange.
using System;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public abstract class CompoundButton : Button
    {
        private bool isChecked;

        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs is XmlAttributeSet a)
                isChecked = a.Bool(a.Android("checked")) ?? false;
        }

        public virtual bool Checked
        {
            get
            {
                return isChecked;
            }
            set
            {
                CheckThread();
                if (isChecked == value)
                    return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        internal override string Describe()
        {
            return base.Describe() + (isChecked ? " [checked]" : " [unchecked]");
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }
}
