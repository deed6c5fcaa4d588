namespace Mobile.DOL.Common
{
    /// <summary>
    /// The video credentials the server issues for a visit: the video service (TokBox), the
    /// account's api key, the visit's session and this user's token for it.
    /// </summary>
    public class VideoProvider
    {
        public string Provider { get; set; }
        public string ApiKey { get; set; }
        public string SessionId { get; set; }
        public string Token { get; set; }
    }
}
