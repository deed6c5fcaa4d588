using System.Collections.Generic;
using Mobile.DOL.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    /// <summary>
    /// A patient's shared medical history (medications, allergies, conditions, social-history
    /// answers) and the service's lists to pick from.
    /// </summary>
    public class PatientDetailsResponse : ServiceResponse
    {
        public List<Medication> PatientMedications { get; set; }
        public List<Allergy> PatientAllergies { get; set; }
        public List<MedicalCondition> PatientMedicalConditions { get; set; }
        public List<SocialHistoryQuestion> SocialHistory { get; set; }
        /// <summary>
        /// The non-drug allergies to pick from.
        /// </summary>
        public List<Allergy> Allergies { get; set; }
        /// <summary>
        /// The conditions to pick from, "other" (id 0) among them.
        /// </summary>
        public List<MedicalCondition> MedicalConditions { get; set; }
        public List<MedicationFrequency> MedicationFrequencies { get; set; }
        /// <summary>
        /// The medications to pick from.
        /// </summary>
        public List<Medication> Medications { get; set; }
    }
}
