// Stand-in for AppAuth's net.openid.appauth.AuthorizationServiceDiscovery: a provider's OpenID
// discovery document, with the endpoints read from it.
using Org.Json;

namespace OpenId.AppAuth
{
    public class AuthorizationServiceDiscovery : Java.Lang.Object
    {
        /// <exception cref="JSONException">An endpoint is missing.</exception>
        internal AuthorizationServiceDiscovery(JSONObject discoveryDoc)
        {
            DocJson = discoveryDoc;
            AuthorizationEndpoint = global::Android.Net.Uri.Parse(discoveryDoc.GetString("authorization_endpoint"));
            TokenEndpoint = global::Android.Net.Uri.Parse(discoveryDoc.GetString("token_endpoint"));
        }

        public JSONObject DocJson { get; }

        internal global::Android.Net.Uri AuthorizationEndpoint { get; }

        internal global::Android.Net.Uri TokenEndpoint { get; }
    }
}
