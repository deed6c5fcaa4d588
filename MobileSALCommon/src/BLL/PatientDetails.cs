using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.DOL.Common;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.SAL.Common.ServiceAccess;
using Mobile.Util.Common.Logging;

namespace Mobile.BLL.Common.BusinessObjects
{
    /// <summary>
    /// A patient's shared medical history as the medical-history screens edit it (the patient's
    /// medications, allergies, conditions and social-history answers), with the service's lists
    /// they pick from. Handed between screens as JSON.
    /// </summary>
    public class PatientDetails
    {
        public List<Medication> PatientMedications { get; set; } = new List<Medication>();
        public List<Allergy> PatientAllergies { get; set; } = new List<Allergy>();
        public List<MedicalCondition> PatientMedicalConditions { get; set; } = new List<MedicalCondition>();
        public List<SocialHistoryQuestion> SocialHistory { get; set; } = new List<SocialHistoryQuestion>();

        /// <summary>
        /// The non-drug allergies to pick from.
        /// </summary>
        public List<Allergy> Allergies { get; set; } = new List<Allergy>();
        /// <summary>
        /// The conditions to pick from, "other" (id 0) among them.
        /// </summary>
        public List<MedicalCondition> MedicalConditions { get; set; } = new List<MedicalCondition>();
        public List<MedicationFrequency> MedicationFrequencies { get; set; } = new List<MedicationFrequency>();
        /// <summary>
        /// The medications to pick from.
        /// </summary>
        public List<Medication> Medications { get; set; } = new List<Medication>();

        /// <summary>
        /// Loads the patient's history and the lists into this instance; on failure it is left as
        /// it was.
        /// </summary>
        public async Task<PatientDetailsResponse> Details(string patientIdEncrypted)
        {
            var response = await new PatientService(User.Instance.UserName, User.Instance.Password).GetPatientDetails(patientIdEncrypted);
            if (response.Successful)
            {
                PatientMedications = response.PatientMedications ?? new List<Medication>();
                PatientAllergies = response.PatientAllergies ?? new List<Allergy>();
                PatientMedicalConditions = response.PatientMedicalConditions ?? new List<MedicalCondition>();
                SocialHistory = response.SocialHistory ?? new List<SocialHistoryQuestion>();
                Allergies = response.Allergies ?? new List<Allergy>();
                MedicalConditions = response.MedicalConditions ?? new List<MedicalCondition>();
                MedicationFrequencies = response.MedicationFrequencies ?? new List<MedicationFrequency>();
                Medications = response.Medications ?? new List<Medication>();
            }
            return response;
        }

        /// <summary>
        /// Saves the lists as the patient's history; the flags tell which lists are not empty.
        /// </summary>
        public Task<ServiceResponse> Update(string patientIdEncrypted, bool hasMedications, bool hasAllergies, bool hasMedicalConditions,
            List<Medication> medications, List<Allergy> allergies, List<MedicalCondition> medicalConditions, List<SocialHistoryQuestion> socialHistory)
        {
            return new PatientService(User.Instance.UserName, User.Instance.Password).UpdatePatientDetails(patientIdEncrypted,
                hasMedications, hasAllergies, hasMedicalConditions, medications, allergies, medicalConditions, socialHistory);
        }

        /// <summary>
        /// Records that the patient's profile was brought up to date now; a failure is only logged.
        /// </summary>
        public static async Task LastProfileUpdate(string patientIdEncrypted)
        {
            var response = await new PatientService(User.Instance.UserName, User.Instance.Password).UpdateLastProfileUpdate(patientIdEncrypted);
            if (!response.Successful)
                Logger.Instance.Info("Recording the profile update of {0} failed.", patientIdEncrypted);
        }

        /// <summary>
        /// The custom demographic questions and the patient's answers; on success both lists are
        /// there (empty when the service sent none).
        /// </summary>
        public static async Task<CustomDemographicsResponse> GetCustomDemographics(string patientIdEncrypted)
        {
            var response = await new PatientService(User.Instance.UserName, User.Instance.Password).GetCustomDemographics(patientIdEncrypted);
            if (response.Successful)
            {
                response.Questions = response.Questions ?? new List<DemographicQuestion>();
                response.Answers = response.Answers ?? new List<DemographicAnswer>();
            }
            return response;
        }

        /// <summary>
        /// Saves the answers as the patient's; questions without an answer here keep theirs.
        /// </summary>
        public Task<ServiceResponse> UpdateCustomDemographics(string patientIdEncrypted, List<DemographicAnswer> answers)
        {
            return new PatientService(User.Instance.UserName, User.Instance.Password).UpdateCustomDemographics(patientIdEncrypted, answers);
        }

        /// <summary>
        /// The allergy of the pick list with this description, or null.
        /// </summary>
        public Allergy AllergyByName(string description)
        {
            return Allergies?.Find(x => string.Equals(x.Description, description, StringComparison.Ordinal));
        }

        /// <summary>
        /// The condition of the pick list with this description, or null.
        /// </summary>
        public MedicalCondition MedicalConditionByName(string description)
        {
            return MedicalConditions?.Find(x => string.Equals(x.Description, description, StringComparison.Ordinal));
        }
    }
}
