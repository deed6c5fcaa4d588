/*
 * Each call wraps one request to the patient endpoints. Reads put the encrypted patient id in an
 * escaped query string. Writes serialize an anonymous object or a request object as the JSON body
 * and post it with AuthorizationToken. Replies go through ValidateResponse for typed results or
 * ValidateGenericResponse for a bare ServiceResponse. Every method catches any exception and
 * returns Failed's unsuccessful reply instead, so the exception reaches only the log. No state is
 * kept between calls: the credentials are fixed at construction, and Provider gives a new
 * RESTProvider each time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.DOL.Common;
using Mobile.SAL.Common.DataTransferObjects.Request;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.ServiceAccess
{
    /// <summary>
    /// The patient's shared medical history: load it, save it, and record that the profile was
    /// brought up to date; the patient's answers to the custom demographic questions; and the
    /// patient's insurance.
    /// </summary>
    public class PatientService : ServiceBase
    {
        public PatientService(string userName, string password) : base(userName, password)
        {
        }

        public async Task<PatientDetailsResponse> GetPatientDetails(string patientIdEncrypted)
        {
            try
            {
                // Escaping stops characters such as '+', '/' or '=' in the id from being read as
                // URL syntax; for example, '+' becomes %2B instead of turning into a space. A null
                // id is sent as an empty value, because Uri.EscapeDataString throws on null.
                var url = ServiceConfiguration.GetServiceUrl("api/patient/details?patientIdEncrypted=" + Uri.EscapeDataString(patientIdEncrypted ?? ""));
                return ValidateResponse<PatientDetailsResponse>(await Provider.GetAsync(url, AuthorizationToken));
            }
            catch (Exception ex)
            {
                // Whatever the exception, the caller gets Successful false and one error message
                // coded ParseResponseException.
                return Failed<PatientDetailsResponse>(ex, "Get patient details failed");
            }
        }

        /// <summary>
        /// The lists replace the patient's; the flags say which lists are not empty.
        /// </summary>
        public async Task<ServiceResponse> UpdatePatientDetails(string patientIdEncrypted, bool hasMedications, bool hasAllergies, bool hasMedicalConditions,
            List<Medication> medications, List<Allergy> allergies, List<MedicalCondition> medicalConditions, List<SocialHistoryQuestion> socialHistory)
        {
            try
            {
                // Member names become the JSON keys, and a null list is written as null. The flags
                // are sent as given and are not checked against the lists here.
                var body = JsonConvert.SerializeObject(new
                {
                    PatientIdEncrypted = patientIdEncrypted,
                    HasMedications = hasMedications,
                    HasAllergies = hasAllergies,
                    HasMedicalConditions = hasMedicalConditions,
                    Medications = medications,
                    Allergies = allergies,
                    MedicalConditions = medicalConditions,
                    SocialHistory = socialHistory
                });
                var json = await Provider.PostAsync(ServiceConfiguration.GetServiceUrl("api/patient/details"), body, AuthorizationToken);
                // The typed reply is not needed here, so the generic check gives a bare
                // ServiceResponse.
                return ValidateGenericResponse(json);
            }
            catch (Exception ex)
            {
                return Failed<ServiceResponse>(ex, "Update patient details failed");
            }
        }

        /// <summary>
        /// Posts just the encrypted id to the last-profile-update endpoint and returns the generic
        /// outcome.
        /// </summary>
        public async Task<ServiceResponse> UpdateLastProfileUpdate(string patientIdEncrypted)
        {
            try
            {
                var body = JsonConvert.SerializeObject(new { PatientIdEncrypted = patientIdEncrypted });
                var json = await Provider.PostAsync(ServiceConfiguration.GetServiceUrl("api/patient/lastprofileupdate"), body, AuthorizationToken);
                return ValidateGenericResponse(json);
            }
            catch (Exception ex)
            {
                return Failed<ServiceResponse>(ex, "Update last profile update failed");
            }
        }

        /// <summary>
        /// The custom demographic questions and the patient's answers.
        /// </summary>
        public async Task<CustomDemographicsResponse> GetCustomDemographics(string patientIdEncrypted)
        {
            try
            {
                // Same escaping as GetPatientDetails: a null id becomes an empty query value
                // rather than an exception.
                var url = ServiceConfiguration.GetServiceUrl("api/patient/demographics?patientIdEncrypted=" + Uri.EscapeDataString(patientIdEncrypted ?? ""));
                return ValidateResponse<CustomDemographicsResponse>(await Provider.GetAsync(url, AuthorizationToken));
            }
            catch (Exception ex)
            {
                return Failed<CustomDemographicsResponse>(ex, "Get custom demographics failed");
            }
        }

        /// <summary>
        /// Each answer replaces the patient's answer to its question; the other answers stay.
        /// </summary>
        public async Task<ServiceResponse> UpdateCustomDemographics(string patientIdEncrypted, List<DemographicAnswer> answers)
        {
            try
            {
                // Answers is serialized exactly as the caller passed it, so only the answers in
                // this list are sent.
                var body = JsonConvert.SerializeObject(new { PatientIdEncrypted = patientIdEncrypted, Answers = answers });
                var json = await Provider.PostAsync(ServiceConfiguration.GetServiceUrl("api/patient/demographics"), body, AuthorizationToken);
                return ValidateGenericResponse(json);
            }
            catch (Exception ex)
            {
                return Failed<ServiceResponse>(ex, "Update custom demographics failed");
            }
        }

        /// <summary>
        /// Sends the insurance for the patient; with SaveInsurance it is kept on file.
        /// </summary>
        public async Task<ServiceResponse> UseSavedOrNewInsuranceInfo(string patientIdEncrypted, UseSavedOrNewInsuranceInfoRequest request)
        {
            try
            {
                // Unlike the other writes, the id travels in the query string, and the request
                // object is serialized whole as the body.
                var url = ServiceConfiguration.GetServiceUrl("api/patient/insurance?patientIdEncrypted=" + Uri.EscapeDataString(patientIdEncrypted ?? ""));
                return ValidateGenericResponse(await Provider.PostAsync(url, JsonConvert.SerializeObject(request), AuthorizationToken));
            }
            catch (Exception ex)
            {
                return Failed<ServiceResponse>(ex, "Use saved or new insurance info failed");
            }
        }
    }
}
