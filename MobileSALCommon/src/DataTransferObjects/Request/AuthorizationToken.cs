namespace Mobile.SAL.Common.DataTransferObjects.Request
{
    /// <summary>
    /// The basic credentials RESTProvider sends when no bearer token is set.
    /// </summary>
    public class AuthorizationToken
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
