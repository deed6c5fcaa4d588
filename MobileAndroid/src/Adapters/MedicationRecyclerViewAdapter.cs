/*
 * Shows each medication with its description as the title. The detail is built from its dosage and
 * the description of the frequency whose id matches.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Mobile.DOL.Common;

namespace Mobile.Android.Adapters
{
    /// <summary>
    /// The patient's medications: the name, then the dosage and how often it is taken.
    /// </summary>
    public class MedicationRecyclerViewAdapter : MedicalItemRecyclerViewAdapter<Medication>
    {
        private readonly List<MedicationFrequency> _frequencies;

        public MedicationRecyclerViewAdapter(Activity activity, List<Medication> items, List<MedicationFrequency> frequencies) : base(items)
        {
            _frequencies = frequencies ?? new List<MedicationFrequency>();
        }

        protected override string Title(Medication item) => item.Description;

        protected override string Detail(Medication item)
        {
            var frequency = _frequencies.FirstOrDefault(x => x.MedicationFrequencyDirectionsId == item.MedicationFrequencyDirectionsId);
            // Blank parts are dropped before joining. Dosage "10 mg" with frequency "Daily" gives
            // "10 mg, Daily", and no frequency match gives "10 mg". With nothing left the result
            // is an empty string, which the row hides.
            return string.Join(", ", new[] { item.Dosage, frequency?.Description }.Where(x => !string.IsNullOrWhiteSpace(x)));
        }
    }
}
