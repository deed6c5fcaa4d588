using Mobile.DOL.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    /// <summary>
    /// A third-party sign-in's result: the token later calls send as a bearer token.
    /// </summary>
    public class BearerTokenResponse : ServiceResponse
    {
        public string AccessToken { get; set; }
    }
}
