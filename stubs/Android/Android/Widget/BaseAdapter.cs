// Stand-in for Android's android.widget.BaseAdapter: the usual base of list and spinner adapters
// (a drop-down row is the item's view unless GetDropDownView is overridden); NotifyDataSetChanged
// tells the views showing it to read it again at their next layout.
using System;
using Android.Views;

namespace Android.Widget
{
    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetView(position, convertView, parent);
        }

        internal event Action DataSetChanged;

        public void NotifyDataSetChanged()
        {
            DataSetChanged?.Invoke();
        }
    }
}
