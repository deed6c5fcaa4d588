using Mobile.DOL.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    /// <summary>
    /// Whether the person a scheduled-visit link was sent to already has an account.
    /// </summary>
    public class ValidateScheduledVisitTokenResponse : ServiceResponse
    {
        public bool UserExists { get; set; }
        public bool HasRequestingPersonId { get; set; }
    }
}
