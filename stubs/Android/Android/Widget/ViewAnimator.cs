// Stand-in for Android's android.widget.ViewAnimator: a FrameLayout that shows one child at a time
// (DisplayedChild, 0 at first); the others are gone, as ViewAnimator sets them.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ViewAnimator : FrameLayout
    {
        private int whichChild;

        public ViewAnimator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int DisplayedChild
        {
            get
            {
                return whichChild;
            }
            set
            {
                CheckThread();
                whichChild = value >= ChildCount ? 0 : value < 0 ? ChildCount - 1 : value;
                for (int i = 0; i < ChildCount; i++)
                    GetChildAt(i).Visibility = i == whichChild ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public override void AddView(View child, int index)
        {
            base.AddView(child, index);
            child.Visibility = ChildCount == 1 || GetChildAt(whichChild) == child ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
