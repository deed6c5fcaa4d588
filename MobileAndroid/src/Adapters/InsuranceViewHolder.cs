using System;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Mobile.Android.Adapters
{
    /// <summary>
    /// A row of the visit's insurance list: a radio button for the selection, the payer and the
    /// member id. A tap reports the row's position.
    /// </summary>
    public class InsuranceViewHolder : RecyclerView.ViewHolder
    {
        public InsuranceViewHolder(View itemView, Action<int> onClick) : base(itemView)
        {
            Selection = itemView.FindViewById<RadioButton>(Resource.Id.insuranceSelected);
            Name = itemView.FindViewById<TextView>(Resource.Id.insuranceName);
            Detail = itemView.FindViewById<TextView>(Resource.Id.insuranceDetail);
            itemView.Click += (sender, e) =>
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                    onClick(AdapterPosition);
            };
        }

        public RadioButton Selection { get; }

        public TextView Name { get; }

        public TextView Detail { get; }
    }
}
