using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Support.V7.Widget;
using Android.Views;
using Mobile.DOL.Common;

namespace Mobile.Android.Adapters
{
    /// <summary>
    /// The patient's medications: the name, then the dosage and how often it is taken. Shows the
    /// list it is given, so changing that list and calling NotifyDataSetChanged refreshes it.
    /// </summary>
    public class MedicationRecyclerViewAdapter : RecyclerView.Adapter
    {
        private List<Medication> _items;
        private readonly List<MedicationFrequency> _frequencies;

        public event EventHandler<Medication> ItemClick;
        public event EventHandler<Medication> ItemLongClick;

        public MedicationRecyclerViewAdapter(Activity activity, List<Medication> items, List<MedicationFrequency> frequencies)
        {
            _items = items;
            _frequencies = frequencies ?? new List<MedicationFrequency>();
        }

        public void SetItems(List<Medication> items)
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
            var medication = _items[position];
            var frequency = _frequencies.FirstOrDefault(x => x.MedicationFrequencyDirectionsId == medication.MedicationFrequencyDirectionsId);
            var detail = string.Join(", ", new[] { medication.Dosage, frequency?.Description }.Where(x => !string.IsNullOrWhiteSpace(x)));
            ((MedicalItemViewHolder)holder).Bind(medication.Description, detail);
        }
    }
}
