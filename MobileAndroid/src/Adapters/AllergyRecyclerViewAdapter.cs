/*
 * Shows each allergy in the shared medical-item row: Title gives its description and Detail its
 * reaction. A row with no reaction shows the name alone.
 */
using System.Collections.Generic;
using Android.App;
using Mobile.DOL.Common;

namespace Mobile.Android.Adapters
{
    /// <summary>
    /// The patient's allergies: the name, then the reaction.
    /// </summary>
    public class AllergyRecyclerViewAdapter : MedicalItemRecyclerViewAdapter<Allergy>
    {
        public AllergyRecyclerViewAdapter(Activity activity, List<Allergy> items) : base(items)
        {
        }

        protected override string Title(Allergy item) => item.Description;

        protected override string Detail(Allergy item) => item.Reaction;
    }
}
