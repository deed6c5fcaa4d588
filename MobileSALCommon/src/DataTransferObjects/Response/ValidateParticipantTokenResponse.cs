using Mobile.DOL.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    /// <summary>
    /// The visit an invited participant's token admits to, and its video session.
    /// </summary>
    public class ValidateParticipantTokenResponse : ServiceResponse
    {
        public PatientVisit PatientVisit { get; set; }
        public VideoProvider VideoProvider { get; set; }
    }
}
