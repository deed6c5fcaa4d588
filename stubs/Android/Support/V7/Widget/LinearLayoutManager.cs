// Stand-in for the support library's android.support.v7.widget.LinearLayoutManager: lays a
// RecyclerView's rows out in a column or a row; the device screen lists rows in order either way.
using System;
using Android.Content;

namespace Android.Support.V7.Widget
{
    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        private int orientation = Vertical;

        public LinearLayoutManager(Context context)
        {
        }

        public int Orientation
        {
            get
            {
                return orientation;
            }
            set
            {
                if (value != Horizontal && value != Vertical)
                    throw new ArgumentException("invalid orientation:" + value);
                orientation = value;
            }
        }
    }
}
