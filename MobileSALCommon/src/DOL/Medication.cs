namespace Mobile.DOL.Common
{
    /// <summary>
    /// A medication: a patient's (with the patient's PatientMedicationId, its dosage and how often
    /// it is taken) or a catalogue entry (PatientMedicationId 0). A MedicationId of 0 is one the
    /// patient typed.
    /// </summary>
    public class Medication
    {
        public long PatientMedicationId { get; set; }
        public long MedicationId { get; set; }
        public string Description { get; set; }
        public string Dosage { get; set; }
        /// <summary>
        /// A MedicationFrequency's id, or 0 for none given.
        /// </summary>
        public int MedicationFrequencyDirectionsId { get; set; }
    }
}
