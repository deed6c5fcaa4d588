// Stand-in for Xamarin's Android.Widget.BaseAdapter<T>: a BaseAdapter over .NET items read by
// index; GetItem hands out the item wrapped as a Java object (its ToString is the item's).
using Android.Runtime;

namespace Android.Widget
{
    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            return new JavaObject(this[position]);
        }
    }
}
