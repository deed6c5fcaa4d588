namespace Mobile.DOL.Communication.Requests
{
    /// <summary>
    /// The check of an invited participant's link: its token.
    /// </summary>
    public class ValidateParticipantTokenRequest
    {
        public string Token { get; set; }
    }
}
