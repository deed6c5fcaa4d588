namespace Mobile.DOL.Common
{
    /// <summary>
    /// A medical condition: a catalogue entry, or a patient's (with PatientMedicalConditionId). The
    /// catalogue's entry with MedicalConditionId 0 is "other"; a condition the patient typed has
    /// MedicalConditionId -1.
    /// </summary>
    public class MedicalCondition
    {
        public long MedicalConditionId { get; set; }
        public long PatientMedicalConditionId { get; set; }
        public string Description { get; set; }
    }
}
