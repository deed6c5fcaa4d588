using System;
using System.Threading.Tasks;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.ServiceAccess
{
    /// <summary>
    /// The visit links: an invited participant's token and a scheduled visit's token.
    /// </summary>
    public class VisitService : ServiceBase
    {
        public VisitService(string userName, string password) : base(userName, password)
        {
        }

        public async Task<ValidateParticipantTokenResponse> ValidateParticipantToken(string participantToken)
        {
            try
            {
                var body = JsonConvert.SerializeObject(new { Token = participantToken });
                var json = await Provider.PostAsync(ServiceConfiguration.GetServiceUrl("api/visit/participant"), body, AuthorizationToken, false);
                var response = ValidateResponse<ValidateParticipantTokenResponse>(json);
                return Require(response, response.PatientVisit?.PatientVisitIdEncrypted);
            }
            catch (Exception ex)
            {
                return Failed<ValidateParticipantTokenResponse>(ex, "Validate participant token failed");
            }
        }

        public async Task<ValidateScheduledVisitTokenResponse> ValidateScheduledVisitToken(string patientVisitIdEncrypted, string visitToken)
        {
            try
            {
                var body = JsonConvert.SerializeObject(new { PatientVisitIdEncrypted = patientVisitIdEncrypted, Token = visitToken });
                var json = await Provider.PostAsync(ServiceConfiguration.GetServiceUrl("api/visit/scheduled"), body, AuthorizationToken, false);
                return ValidateResponse<ValidateScheduledVisitTokenResponse>(json);
            }
            catch (Exception ex)
            {
                return Failed<ValidateScheduledVisitTokenResponse>(ex, "Validate scheduled visit token failed");
            }
        }
    }
}
