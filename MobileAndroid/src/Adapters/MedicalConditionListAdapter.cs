/*
 * Backs a pick list of MedicalCondition items, each shown by its description in a ListRow text
 * view.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Mobile.DOL.Common;

namespace Mobile.Android.Adapters
{
    /// <summary>
    /// Conditions to pick from, by name: row i is the list's item i.
    /// </summary>
    public class MedicalConditionListAdapter : BaseAdapter
    {
        private readonly Activity _activity;
        private readonly List<MedicalCondition> _items;

        public MedicalConditionListAdapter(Activity activity, List<MedicalCondition> items)
        {
            _activity = activity;
            _items = items;
        }

        public override int Count => _items.Count;

        public override Java.Lang.Object GetItem(int position)
        {
            return _items[position].Description;
        }

        /// <summary>
        /// The row id is the condition's own id, so a ListView item click's id argument names the
        /// condition rather than the row's position.
        /// </summary>
        public override long GetItemId(int position)
        {
            return _items[position].MedicalConditionId;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled convertView is reused as is, and the cast needs the ListRow layout's root
            // to be a TextView.
            var view = (TextView)(convertView ?? _activity.LayoutInflater.Inflate(Resource.Layout.ListRow, parent, false));
            view.Text = _items[position].Description;
            return view;
        }
    }
}
