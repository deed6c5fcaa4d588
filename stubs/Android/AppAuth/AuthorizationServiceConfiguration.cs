// Stand-in for AppAuth's net.openid.appauth.AuthorizationServiceConfiguration: a provider's
// authorization and token endpoints, fetched from its OpenID discovery document over HTTP. A
// fetch that fails, or a document without the endpoints, throws AuthorizationException.
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Org.Json;

namespace OpenId.AppAuth
{
    /// <summary>
    /// Fetches the discovery document and keeps it as the source of both endpoints. A non-2xx
    /// answer, a network failure or a timeout becomes a network_error AuthorizationException, and
    /// unparsable JSON becomes invalid_discovery_document. The document is saved to JSON and
    /// restored from it as a whole.
    /// </summary>
    public class AuthorizationServiceConfiguration : Java.Lang.Object
    {
        internal AuthorizationServiceConfiguration(AuthorizationServiceDiscovery discoveryDoc)
        {
            DiscoveryDoc = discoveryDoc;
        }

        public AuthorizationServiceDiscovery DiscoveryDoc { get; }

        internal global::Android.Net.Uri AuthorizationEndpoint => DiscoveryDoc.AuthorizationEndpoint;

        internal global::Android.Net.Uri TokenEndpoint => DiscoveryDoc.TokenEndpoint;

        /// <summary>GETs the discovery document at the URL (…/.well-known/openid-configuration).</summary>
        public static async Task<AuthorizationServiceConfiguration> FetchFromUrlAsync(global::Android.Net.Uri discoveryUri)
        {
            string body;
            try
            {
                using (HttpResponseMessage response = await AuthorizationService.Http.GetAsync(discoveryUri.ToString()).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                        throw new AuthorizationException(AuthorizationException.TypeGeneralError, "network_error", "The discovery document request answered HTTP " + (int)response.StatusCode + ".");
                    body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
            }
            catch (HttpRequestException e)
            {
                throw new AuthorizationException(AuthorizationException.TypeGeneralError, "network_error", "Network error: " + e.Message);
            }
            catch (TaskCanceledException)
            {
                throw new AuthorizationException(AuthorizationException.TypeGeneralError, "network_error", "Network error: the discovery document request timed out.");
            }
            try
            {
                return new AuthorizationServiceConfiguration(new AuthorizationServiceDiscovery(new JSONObject(body)));
            }
            catch (JSONException e)
            {
                throw new AuthorizationException(AuthorizationException.TypeGeneralError, "invalid_discovery_document", "Invalid discovery document: " + e.Message);
            }
        }

        internal JsonObject ToJson()
        {
            return new JsonObject { ["discoveryDoc"] = JsonNode.Parse(DiscoveryDoc.DocJson.ToString()) };
        }

        internal static AuthorizationServiceConfiguration FromJson(JsonObject json)
        {
            return new AuthorizationServiceConfiguration(new AuthorizationServiceDiscovery(new JSONObject(json["discoveryDoc"].ToJsonString())));
        }
    }
}
