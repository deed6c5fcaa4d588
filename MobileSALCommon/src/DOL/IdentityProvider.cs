namespace Mobile.DOL.Common
{
    /// <summary>
    /// A third-party sign-in the login screen offers as a button; Type is "epic" or "openidc" and
    /// AuthorityUrl is the provider's OpenID discovery document.
    /// </summary>
    public class IdentityProvider
    {
        public string Type { get; set; }
        public string ButtonName { get; set; }
        public string AuthorityUrl { get; set; }
        public string ClientId { get; set; }
        public string RedirectUri { get; set; }
    }
}
