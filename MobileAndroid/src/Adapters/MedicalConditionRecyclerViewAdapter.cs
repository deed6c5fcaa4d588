using System.Collections.Generic;
using Android.App;
using Mobile.DOL.Common;

namespace Mobile.Android.Adapters
{
    /// <summary>
    /// The patient's medical conditions by name; a long press reports the condition.
    /// </summary>
    public class MedicalConditionRecyclerViewAdapter : MedicalItemRecyclerViewAdapter<MedicalCondition>
    {
        public MedicalConditionRecyclerViewAdapter(Activity activity, List<MedicalCondition> items) : base(items)
        {
        }

        protected override string Title(MedicalCondition item) => item.Description;

        protected override string Detail(MedicalCondition item) => null;
    }
}
