// Stand-in for Android's android.widget.ProgressBar: an indeterminate spinner; shown or not by its
// visibility.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ProgressBar : View
    {
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal override string Describe()
        {
            return "[busy]";
        }
    }
}
