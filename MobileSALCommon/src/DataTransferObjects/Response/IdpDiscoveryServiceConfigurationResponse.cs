using Mobile.DOL.Common;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    /// <summary>
    /// An identity provider's OpenID discovery document, of which the app needs the authorize URL.
    /// </summary>
    public class IdpDiscoveryServiceConfigurationResponse : ServiceResponse
    {
        [JsonProperty("authorization_endpoint")]
        public string AuthorizeUrl { get; set; }
    }
}
