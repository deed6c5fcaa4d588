using System;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Mobile.Android.Adapters
{
    /// <summary>
    /// A row of the medical history's lists: the item's name and its details (hidden when there are
    /// none). A tap or a long press reports the row's position.
    /// </summary>
    public class MedicalItemViewHolder : RecyclerView.ViewHolder
    {
        private readonly TextView _title;
        private readonly TextView _detail;

        public MedicalItemViewHolder(View itemView, Action<int> onClick, Action<int> onLongClick) : base(itemView)
        {
            _title = itemView.FindViewById<TextView>(Resource.Id.txtItemTitle);
            _detail = itemView.FindViewById<TextView>(Resource.Id.txtItemDetail);

            if (onClick != null)
                itemView.Click += (sender, e) => Report(onClick);
            if (onLongClick != null)
                itemView.LongClick += (sender, e) => Report(onLongClick);
        }

        private void Report(Action<int> handler)
        {
            if (AdapterPosition != RecyclerView.NoPosition)
                handler(AdapterPosition);
        }

        public void Bind(string title, string detail)
        {
            _title.Text = title;
            _detail.Text = detail ?? "";
            _detail.Visibility = string.IsNullOrEmpty(detail) ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// A new row view, not yet in the list.
        /// </summary>
        public static View Inflate(ViewGroup parent)
        {
            return LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MedicalInfo_ItemRow, parent, false);
        }
    }
}
