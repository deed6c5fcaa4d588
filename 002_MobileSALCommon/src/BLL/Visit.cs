using System.Threading.Tasks;
using Mobile.DOL.Common;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.SAL.Common.ServiceAccess;

namespace Mobile.BLL.Common.BusinessObjects
{
    /// <summary>
    /// A visit the app takes part in; the participant-token check fills it from the reply.
    /// </summary>
    public class Visit
    {
        public PatientVisit PatientVisit { get; set; }
        public VideoProvider VideoProvider { get; set; }

        public async Task<ValidateParticipantTokenResponse> ValidateVisitParticipantToken(string participantToken)
        {
            var response = await new VisitService(User.Instance.UserName, User.Instance.Password).ValidateParticipantToken(participantToken);
            if (response.Successful)
            {
                PatientVisit = response.PatientVisit;
                VideoProvider = response.VideoProvider;
            }
            return response;
        }

        public Task<ValidateScheduledVisitTokenResponse> ValidateScheduledVisitToken(string patientVisitIdEncrypted, string visitToken)
        {
            return new VisitService(User.Instance.UserName, User.Instance.Password).ValidateScheduledVisitToken(patientVisitIdEncrypted, visitToken);
        }
    }
}
