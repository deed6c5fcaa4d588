namespace Mobile.DOL.Common
{
    public class Patient
    {
        public string PatientIdEncrypted { get; set; }
        /// <summary>
        /// The insurance's subscriber id (for the real-time eligibility check) is not on file.
        /// </summary>
        public bool HasMissingRteSubscriberId { get; set; }
        public bool HasPatientAllergies { get; set; }
        public bool HasPatientMedicalConditions { get; set; }
        public bool HasPatientMedications { get; set; }
    }
}
