/*
 * Backs a pick list of plain strings, each shown in a ListRow text view. GetItem hands back the
 * string itself.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace Mobile.Android.Adapters
{
    /// <summary>
    /// Texts to pick from: row i is the list's item i.
    /// </summary>
    public class StringListAdapter : BaseAdapter
    {
        private readonly Activity _activity;
        private readonly List<string> _items;

        public StringListAdapter(Activity activity, List<string> items)
        {
            _activity = activity;
            _items = items;
        }

        /// <summary>
        /// Count reads the list each time, so items added to the same list object appear once the
        /// view is told of the change.
        /// </summary>
        public override int Count => _items.Count;

        public override Java.Lang.Object GetItem(int position)
        {
            return _items[position];
        }

        public override long GetItemId(int position)
        {
            // The id is just the position, so it names a row, not a string, and it changes meaning
            // if the list is reordered.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = (TextView)(convertView ?? _activity.LayoutInflater.Inflate(Resource.Layout.ListRow, parent, false));
            view.Text = _items[position];
            return view;
        }
    }
}
