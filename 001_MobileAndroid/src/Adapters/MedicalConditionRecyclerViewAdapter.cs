using System;
using System.Collections.Generic;
using Android.App;
using Android.Support.V7.Widget;
using Android.Views;
using Mobile.DOL.Common;

namespace Mobile.Android.Adapters
{
    /// <summary>
    /// The patient's medical conditions by name; a long press reports the condition. Shows the list
    /// it is given, so changing that list and calling NotifyDataSetChanged refreshes it.
    /// </summary>
    public class MedicalConditionRecyclerViewAdapter : RecyclerView.Adapter
    {
        private List<MedicalCondition> _items;

        public event EventHandler<MedicalCondition> ItemLongClick;

        public MedicalConditionRecyclerViewAdapter(Activity activity, List<MedicalCondition> items)
        {
            _items = items;
        }

        public void SetItems(List<MedicalCondition> items)
        {
            _items = items;
        }

        public override int ItemCount => _items?.Count ?? 0;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new MedicalItemViewHolder(MedicalItemViewHolder.Inflate(parent), null,
                position => ItemLongClick?.Invoke(this, _items[position]));
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ((MedicalItemViewHolder)holder).Bind(_items[position].Description, null);
        }
    }
}
