// Stand-in for Android's android.widget.ArrayAdapter: items shown one per row, each row inflated
// from the given layout whose root TextView gets the item's text (ToString).
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public class ArrayAdapter<T> : BaseAdapter
    {
        private readonly Context context;
        private readonly int resource;
        private readonly List<T> objects;

        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : this(context, textViewResourceId, (IList<T>)objects)
        {
        }

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            this.context = context;
            resource = textViewResourceId;
            this.objects = new List<T>(objects);
        }

        public override int Count => objects.Count;

        public override Java.Lang.Object GetItem(int position)
        {
            return new JavaObject(objects[position]);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView ?? LayoutInflater.From(context).Inflate(resource, parent, false);
            if (!(view is TextView text))
                throw new Java.Lang.IllegalStateException("ArrayAdapter requires the resource ID to be a TextView");
            // A null item leaves the text empty here, where Android's ArrayAdapter calls toString
            // on it and throws.
            text.Text = objects[position]?.ToString();
            return view;
        }
    }
}
