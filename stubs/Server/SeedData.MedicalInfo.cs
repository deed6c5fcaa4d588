// Stands in for the product's backend, which can't be had: the seed of the shared medical history
// (data.json's MedicalHistories, one per patient, and the lists the app picks from) and the
// patient's insurance subscriber id the login reply reports on.
using System.Collections.Generic;

namespace Stubs.Server
{
    internal partial class SeedData
    {
        /// <summary>
        /// How often a medication is taken, as the app offers it.
        /// </summary>
        public List<SeedMedicationFrequency> MedicationFrequencies { get; set; } = new List<SeedMedicationFrequency>();
        public List<SeedMedication> MedicationCatalogue { get; set; } = new List<SeedMedication>();
        /// <summary>
        /// The non-drug allergies.
        /// </summary>
        public List<SeedAllergy> AllergyCatalogue { get; set; } = new List<SeedAllergy>();
        /// <summary>
        /// The conditions; id 0 is "other", which the app asks the patient to type.
        /// </summary>
        public List<SeedMedicalCondition> MedicalConditionCatalogue { get; set; } = new List<SeedMedicalCondition>();
        public List<SeedMedicalHistory> MedicalHistories { get; set; } = new List<SeedMedicalHistory>();
    }

    internal partial class SeedPatient
    {
        public string RteSubscriberId { get; set; }

        /// <summary>
        /// Sent in the login reply: no insurance subscriber id is on file.
        /// </summary>
        public bool HasMissingRteSubscriberId => string.IsNullOrEmpty(RteSubscriberId);
    }

    internal class SeedMedicationFrequency
    {
        public int MedicationFrequencyDirectionsId { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// A medication of the catalogue, or of a patient's list (with PatientMedicationId, dosage and
    /// frequency). MedicationId 0 is one the patient typed.
    /// </summary>
    internal class SeedMedication
    {
        public long PatientMedicationId { get; set; }
        public long MedicationId { get; set; }
        public string Description { get; set; }
        public string Dosage { get; set; }
        public int MedicationFrequencyDirectionsId { get; set; }
    }

    /// <summary>
    /// A drug allergy has the medication's MedicationId and AllergyId 0; another allergy has the
    /// catalogue's AllergyId, or one the server gave an allergy the patient typed.
    /// </summary>
    internal class SeedAllergy
    {
        public long AllergyId { get; set; }
        public long MedicationId { get; set; }
        public string Description { get; set; }
        public string Reaction { get; set; }
    }

    /// <summary>
    /// A condition of the catalogue, or of a patient's list (with PatientMedicalConditionId); one
    /// the patient typed has MedicalConditionId -1.
    /// </summary>
    internal class SeedMedicalCondition
    {
        public long MedicalConditionId { get; set; }
        public long PatientMedicalConditionId { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// One patient's shared medical history; SocialHistory maps a question key to its answer (Yes,
    /// No or Unanswered).
    /// </summary>
    internal class SeedMedicalHistory : SeedPatientRecord
    {
        public List<SeedMedication> Medications { get; set; } = new List<SeedMedication>();
        public List<SeedAllergy> Allergies { get; set; } = new List<SeedAllergy>();
        public List<SeedMedicalCondition> MedicalConditions { get; set; } = new List<SeedMedicalCondition>();
        public Dictionary<string, string> SocialHistory { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// When the e-visit wizard last brought the profile up to date (UTC, ISO 8601), or null.
        /// </summary>
        public string LastProfileUpdate { get; set; }
    }
}
