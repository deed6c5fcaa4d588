namespace Mobile.DOL.Common
{
    /// <summary>
    /// An allergy: a drug allergy carries the medication's MedicationId (and AllergyId 0); any other
    /// carries the catalogue's AllergyId, or an id of its own for one the patient typed.
    /// </summary>
    public class Allergy
    {
        public long AllergyId { get; set; }
        public long MedicationId { get; set; }
        public string Description { get; set; }
        public string Reaction { get; set; }
    }
}
