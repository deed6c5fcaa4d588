// Stands in for the product's backend, which can't be had: the insurance subscriber id the app
// sends for a patient of the signed-in user, kept on that patient when the request says to save it.
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Stubs.Server
{
    internal partial class Backend
    {
        public async Task<IResult> UseSavedOrNewInsuranceInfo(HttpRequest request)
        {
            var insurance = ReadObject<InsuranceInfo>(await ReadBody(request));
            if (insurance == null)
                return Invalid("request_invalid", "The request could not be read.");
            if (string.IsNullOrWhiteSpace(insurance.SubscriberId))
                return Invalid("insurance_subscriber_id_required", "Enter the insurance subscriber id.");

            lock (_lock)
            {
                var refusal = UsersPatient(request, request.Query["patientIdEncrypted"], out var patient);
                if (refusal != null)
                    return refusal;

                if (insurance.Save == true)
                    patient.RteSubscriberId = insurance.SubscriberId.Trim();
                return Replies.Json(new { UserMessages = new[] { Replies.Message("gen_success", false, "The insurance was saved.") } });
            }
        }

        /// <summary>
        /// What the app sends (its JSON keys are camelCase).
        /// </summary>
        private class InsuranceInfo
        {
            public string SubscriberId { get; set; }
            public bool? Save { get; set; }
        }
    }
}
