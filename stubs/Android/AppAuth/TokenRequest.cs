// Stand-in for AppAuth's net.openid.appauth.TokenRequest: a request to the provider's token
// endpoint, here the exchange of an authorization code.
using System.Collections.Generic;

namespace OpenId.AppAuth
{
    public class TokenRequest : Java.Lang.Object
    {
        internal const string GrantTypeAuthorizationCode = "authorization_code";

        internal TokenRequest(AuthorizationServiceConfiguration configuration, string clientId, string grantType, global::Android.Net.Uri redirectUri, string authorizationCode)
        {
            Configuration = configuration;
            ClientId = clientId;
            GrantType = grantType;
            RedirectUri = redirectUri;
            AuthorizationCode = authorizationCode;
        }

        internal AuthorizationServiceConfiguration Configuration { get; }

        internal string ClientId { get; }

        internal string GrantType { get; }

        internal global::Android.Net.Uri RedirectUri { get; }

        internal string AuthorizationCode { get; }

        /// <summary>The form fields of the request (the client's authentication adds its own).</summary>
        internal IDictionary<string, string> RequestParameters => new Dictionary<string, string>
        {
            ["grant_type"] = GrantType,
            ["code"] = AuthorizationCode,
            ["redirect_uri"] = RedirectUri.ToString(),
        };
    }
}
