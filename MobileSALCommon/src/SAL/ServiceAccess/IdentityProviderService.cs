/*
 * Each method builds its request and sends it through a fresh RESTProvider. ValidateResponse
 * parses the reply, and Require then checks it for the one value the caller needs: the authorize
 * URL or the access token. A parsed reply that lacks that value is turned into a failure. Any
 * exception is logged, and Failed puts an unsuccessful reply in its place, so callers test
 * Successful instead of catching.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Newtonsoft.Json;

namespace Mobile.SAL.Common.ServiceAccess
{
    /// <summary>
    /// Third-party sign-in: a provider's discovery document, and the server's exchange of an Epic
    /// launch token or authorization code for a bearer token.
    /// </summary>
    public class IdentityProviderService : ServiceBase
    {
        public IdentityProviderService(string userName, string password) : base(userName, password)
        {
        }

        /// <summary>
        /// Calls the given URL as it stands, not through ServiceConfiguration, and sends the
        /// caller's headers instead of the basic credentials.
        /// </summary>
        public async Task<IdpDiscoveryServiceConfigurationResponse> DiscoverServiceConfiguration(string authorityUrl, Dictionary<string, string> headers)
        {
            try
            {
                var response = ValidateResponse<IdpDiscoveryServiceConfigurationResponse>(await Provider.GetAsync(authorityUrl, headers));
                return Require(response, response.AuthorizeUrl);
            }
            catch (Exception ex)
            {
                return Failed<IdpDiscoveryServiceConfigurationResponse>(ex, "Identity provider discovery failed");
            }
        }

        public async Task<BearerTokenResponse> EpicLaunchLogIn(string fhirBaseUrl, string launchToken)
        {
            try
            {
                // The anonymous object's member names, FhirBaseUrl and LaunchToken, become the
                // JSON keys the server reads.
                var body = JsonConvert.SerializeObject(new { FhirBaseUrl = fhirBaseUrl, LaunchToken = launchToken });
                var json = await Provider.PostAsync(ServiceConfiguration.GetServiceUrl("api/sso/epic/launch"), body, AuthorizationToken, false);
                var response = ValidateResponse<BearerTokenResponse>(json);
                // A successful reply whose token is null, empty or whitespace comes back with
                // Successful false and a ParseResponseException message.
                return Require(response, response.AccessToken);
            }
            catch (Exception ex)
            {
                return Failed<BearerTokenResponse>(ex, "Epic launch login failed");
            }
        }

        public async Task<BearerTokenResponse> EpicCodeLogIn(string clientId, string redirectUri, string authorizationCode)
        {
            try
            {
                var body = JsonConvert.SerializeObject(new { ClientId = clientId, RedirectUri = redirectUri, AuthorizationCode = authorizationCode });
                var json = await Provider.PostAsync(ServiceConfiguration.GetServiceUrl("api/sso/epic/code"), body, AuthorizationToken, false);
                var response = ValidateResponse<BearerTokenResponse>(json);
                return Require(response, response.AccessToken);
            }
            catch (Exception ex)
            {
                return Failed<BearerTokenResponse>(ex, "Epic direct login failed");
            }
        }
    }
}
