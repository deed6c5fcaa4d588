// Stand-in for the support library's android.support.v7.widget.DividerItemDecoration: a divider
// drawable between a RecyclerView's rows (nothing the text screen shows).
using System;
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Support.V7.Widget
{
    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        /// <summary>
        /// The context is ignored and Drawable stays null until SetDrawable, unlike Android, whose
        /// constructor loads the theme's listDivider drawable.
        /// </summary>
        public DividerItemDecoration(Context context, int orientation)
        {
            if (orientation != Horizontal && orientation != Vertical)
                throw new ArgumentException("Invalid orientation. It should be either HORIZONTAL or VERTICAL");
            Orientation = orientation;
        }

        internal int Orientation { get; }

        internal Drawable Drawable { get; private set; }

        public void SetDrawable(Drawable drawable)
        {
            Drawable = drawable ?? throw new ArgumentException("Drawable cannot be null.");
        }
    }
}
