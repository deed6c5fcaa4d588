// Stand-in for AppAuth's net.openid.appauth.AuthorizationService (Xamarin's OpenId.AppAuth): runs
// an app's authorization and token requests against the provider's endpoints over HTTP.
//
// PerformAuthorizationRequest opens the authorization URL in the custom tab (the device screen
// lists it as opened, as it does the browser's). The sign-in stand-in answers that page at once
// with a redirect to the app's redirect URI, so the tab's load is made here without following the
// redirect: the Location's code and state (or error) become the AuthorizationResponse (or
// AuthorizationException) that AppAuth's redirect receiver sends back through the completion
// PendingIntent, in its extras, on the UI thread. A page that doesn't return to the app comes
// back as the error it shows, since nobody can close the tab here.
//
// PerformTokenRequest posts the token form on a background thread and calls back on the UI
// thread, as AppAuth calls back on the main thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.CustomTabs;

namespace OpenId.AppAuth
{
    public class AuthorizationService : Java.Lang.Object
    {
        private const int MaxRedirects = 10;

        /// <summary>The sign-in requests' client; a redirect is the browser's to follow, not its.</summary>
        internal static readonly HttpClient Http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(30) };

        private readonly Context context;
        private bool disposed;

        public AuthorizationService(Context context)
        {
            this.context = context;
        }

        public delegate void TokenResponseCallback(TokenResponse response, AuthorizationException ex);

        public CustomTabsIntent.Builder CreateCustomTabsIntentBuilder()
        {
            CheckNotDisposed();
            return new CustomTabsIntent.Builder();
        }

        public void PerformAuthorizationRequest(AuthorizationRequest request, PendingIntent completedIntent, CustomTabsIntent customTabsIntent)
        {
            CheckNotDisposed();
            global::Android.Net.Uri requestUri = request.ToUri();
            customTabsIntent.LaunchUrl(context, requestUri);
            Looper main = Looper.Main;
            Task.Run(async () =>
            {
                Intent outcome = await LoadInTab(request, requestUri.ToString()).ConfigureAwait(false);
                main.Post(() => completedIntent.Send(context, 0, outcome));
            });
        }

        public void PerformTokenRequest(TokenRequest request, TokenResponseCallback callback)
        {
            CheckNotDisposed();
            Looper main = Looper.Main;
            Task.Run(async () =>
            {
                TokenResponse response = null;
                AuthorizationException failure = null;
                try
                {
                    response = await RequestToken(request, NoClientAuthentication.Instance).ConfigureAwait(false);
                }
                catch (AuthorizationException e)
                {
                    failure = e;
                }
                main.Post(() => callback(response, failure));
            });
        }

        protected override void Dispose(bool disposing)
        {
            disposed = true;
            base.Dispose(disposing);
        }

        private void CheckNotDisposed()
        {
            if (disposed)
                throw new Java.Lang.IllegalStateException("Service has been disposed and rendered inoperable");
        }

        /// <summary>The tab's load of the authorization page, up to its redirect back to the app:
        /// the Intent the redirect receiver fills the completion Intent in with.</summary>
        private static async Task<Intent> LoadInTab(AuthorizationRequest request, string url)
        {
            try
            {
                for (int hop = 0; hop <= MaxRedirects; hop++)
                {
                    using (HttpResponseMessage response = await Http.GetAsync(url).ConfigureAwait(false))
                    {
                        string location = response.Headers.TryGetValues("Location", out IEnumerable<string> values) ? values.FirstOrDefault() : null;
                        if ((int)response.StatusCode / 100 != 3 || location == null)
                        {
                            string page = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                            return (OAuthError(page, AuthorizationException.TypeOAuthAuthorizationError)
                                ?? new AuthorizationException(AuthorizationException.TypeOAuthAuthorizationError, "server_error", "The sign-in page answered HTTP " + (int)response.StatusCode + " and did not return to the app.")).ToIntent();
                        }
                        url = IsAbsolute(location) ? location : new Uri(new Uri(url), location).ToString();
                        string redirectUri = request.RedirectUri.ToString();
                        if (url.StartsWith(redirectUri, StringComparison.Ordinal) && (url.Length == redirectUri.Length || url[redirectUri.Length] == '?' || url[redirectUri.Length] == '#'))
                            return Redirected(request, url);
                    }
                }
                return new AuthorizationException(AuthorizationException.TypeGeneralError, "network_error", "Too many redirects on the sign-in page.").ToIntent();
            }
            catch (HttpRequestException e)
            {
                return new AuthorizationException(AuthorizationException.TypeGeneralError, "network_error", "Network error: " + e.Message).ToIntent();
            }
            catch (TaskCanceledException)
            {
                return new AuthorizationException(AuthorizationException.TypeGeneralError, "network_error", "Network error: the sign-in page timed out.").ToIntent();
            }
        }

        private static bool IsAbsolute(string uri)
        {
            int colon = uri.IndexOf(':');
            return colon > 0 && char.IsLetter(uri[0]) && uri.Take(colon).All(c => char.IsLetterOrDigit(c) || c == '+' || c == '-' || c == '.');
        }

        /// <summary>The redirect receiver's part: the redirect URI's query read as the response.</summary>
        private static Intent Redirected(AuthorizationRequest request, string url)
        {
            int start = url.IndexOf('?');
            int end = url.IndexOf('#');
            string query = start < 0 ? "" : url.Substring(start + 1, (end < 0 ? url.Length : end) - start - 1);
            var fields = new Dictionary<string, string>();
            foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                fields[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            fields.TryGetValue("state", out string state);
            if (fields.TryGetValue("error", out string error))
            {
                fields.TryGetValue("error_description", out string description);
                return new AuthorizationException(AuthorizationException.TypeOAuthAuthorizationError, error, description).ToIntent();
            }
            if (state != request.State)
                return new AuthorizationException(AuthorizationException.TypeOAuthAuthorizationError, "state_mismatch", "Response state param did not match request state").ToIntent();
            fields.TryGetValue("code", out string code);
            return new AuthorizationResponse(request, state, code).ToIntent();
        }

        /// <exception cref="AuthorizationException">The request failed, or the provider refused it.</exception>
        private static async Task<TokenResponse> RequestToken(TokenRequest request, IClientAuthentication clientAuthentication)
        {
            var form = new Dictionary<string, string>(request.RequestParameters);
            foreach (var field in clientAuthentication.GetRequestParameters(request.ClientId))
                form[field.Key] = field.Value;
            string body;
            bool ok;
            int status;
            try
            {
                using (var content = new FormUrlEncodedContent(form))
                using (HttpResponseMessage response = await Http.PostAsync(request.Configuration.TokenEndpoint.ToString(), content).ConfigureAwait(false))
                {
                    body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    ok = response.IsSuccessStatusCode;
                    status = (int)response.StatusCode;
                }
            }
            catch (HttpRequestException e)
            {
                throw new AuthorizationException(AuthorizationException.TypeGeneralError, "network_error", "Network error: " + e.Message);
            }
            catch (TaskCanceledException)
            {
                throw new AuthorizationException(AuthorizationException.TypeGeneralError, "network_error", "Network error: the token request timed out.");
            }
            AuthorizationException refused = OAuthError(body, AuthorizationException.TypeOAuthTokenError);
            if (refused != null)
                throw refused;
            if (!ok)
                throw new AuthorizationException(AuthorizationException.TypeGeneralError, "server_error", "The token endpoint answered HTTP " + status + ".");
            string accessToken = null;
            try
            {
                accessToken = (string)(JsonNode.Parse(body) as JsonObject)?["access_token"];
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException)
            {
            }
            if (string.IsNullOrEmpty(accessToken))
                throw new AuthorizationException(AuthorizationException.TypeGeneralError, "token_response_construction_error", "The token response has no access token.");
            return new TokenResponse(accessToken);
        }

        /// <summary>The OAuth error ({"error", "error_description"}) a reply's JSON names, or null.</summary>
        private static AuthorizationException OAuthError(string body, int type)
        {
            try
            {
                if (JsonNode.Parse(body) is JsonObject json && json["error"] is JsonValue error && error.TryGetValue(out string code))
                    return new AuthorizationException(type, code, json["error_description"] is JsonValue d && d.TryGetValue(out string text) ? text : null);
            }
            catch (JsonException)
            {
            }
            return null;
        }
    }
}
