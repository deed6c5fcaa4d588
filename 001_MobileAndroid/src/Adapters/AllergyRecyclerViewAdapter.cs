using System;
using System.Collections.Generic;
using Android.App;
using Android.Support.V7.Widget;
using Android.Views;
using Mobile.DOL.Common;

namespace Mobile.Android.Adapters
{
    /// <summary>
    /// The patient's allergies: the name, then the reaction. Shows the list it is given, so
    /// changing that list and calling NotifyDataSetChanged refreshes it.
    /// </summary>
    public class AllergyRecyclerViewAdapter : RecyclerView.Adapter
    {
        private List<Allergy> _items;

        public event EventHandler<Allergy> ItemClick;
        public event EventHandler<Allergy> ItemLongClick;

        public AllergyRecyclerViewAdapter(Activity activity, List<Allergy> items)
        {
            _items = items;
        }

        public void SetItems(List<Allergy> items)
        {
            _items = items;
        }

        public override int ItemCount => _items?.Count ?? 0;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new MedicalItemViewHolder(MedicalItemViewHolder.Inflate(parent),
                position => ItemClick?.Invoke(this, _items[position]),
                position => ItemLongClick?.Invoke(this, _items[position]));
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ((MedicalItemViewHolder)holder).Bind(_items[position].Description, _items[position].Reaction);
        }
    }
}
