/*
 * Base for the medical-history adapters. Subclasses supply Title and Detail for each item, and
 * this class builds MedicalItemViewHolder rows and turns their positions back into items for
 * ItemClick and ItemLongClick.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;

namespace Mobile.Android.Adapters
{
    /// <summary>
    /// A list of the medical history: each item's name and details. Shows the list it is given, so
    /// changing that list and calling NotifyDataSetChanged refreshes it.
    /// </summary>
    public abstract class MedicalItemRecyclerViewAdapter<T> : RecyclerView.Adapter
    {
        private List<T> _items;

        public event EventHandler<T> ItemClick;
        public event EventHandler<T> ItemLongClick;

        protected MedicalItemRecyclerViewAdapter(List<T> items)
        {
            _items = items;
        }

        public void SetItems(List<T> items)
        {
            _items = items;
        }

        public override int ItemCount => _items?.Count ?? 0;

        protected abstract string Title(T item);

        protected abstract string Detail(T item);

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Callbacks are fixed when a row is created. An event with no subscriber at that
            // moment gets null, and that row then never listens for the gesture, so subscribe
            // before the list creates rows. The lambdas index _items at gesture time.
            return new MedicalItemViewHolder(MedicalItemViewHolder.Inflate(parent),
                ItemClick == null ? null : (Action<int>)(position => ItemClick?.Invoke(this, _items[position])),
                ItemLongClick == null ? null : (Action<int>)(position => ItemLongClick?.Invoke(this, _items[position])));
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ((MedicalItemViewHolder)holder).Bind(Title(_items[position]), Detail(_items[position]));
        }
    }
}
