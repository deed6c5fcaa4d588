// Stand-in for AppAuth's net.openid.appauth.AuthorizationRequest: the code-flow request sent to
// the provider's authorization endpoint (client id, response type, redirect URI, scope), with a
// random state that the response must echo, as AppAuth's builder makes by default.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace OpenId.AppAuth
{
    /// <summary>
    /// Holds a code-flow request and turns it into the authorization endpoint's URL, with its
    /// fields as the query, or into JSON and back, so that the response carrying it can travel
    /// through an Intent.
    /// </summary>
    public class AuthorizationRequest : Java.Lang.Object
    {
        private AuthorizationRequest(AuthorizationServiceConfiguration configuration, string clientId, string responseType, global::Android.Net.Uri redirectUri, string scope, string state)
        {
            Configuration = configuration;
            ClientId = clientId;
            ResponseType = responseType;
            RedirectUri = redirectUri;
            Scope = scope;
            State = state;
        }

        internal AuthorizationServiceConfiguration Configuration { get; }

        internal string ClientId { get; }

        internal string ResponseType { get; }

        internal global::Android.Net.Uri RedirectUri { get; }

        internal string Scope { get; }

        internal string State { get; }

        /// <summary>The authorization endpoint with the request as its query.</summary>
        internal global::Android.Net.Uri ToUri()
        {
            var query = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("redirect_uri", RedirectUri.ToString()),
                new KeyValuePair<string, string>("client_id", ClientId),
                new KeyValuePair<string, string>("response_type", ResponseType),
            };
            if (State != null)
                query.Add(new KeyValuePair<string, string>("state", State));
            if (Scope != null)
                query.Add(new KeyValuePair<string, string>("scope", Scope));
            string endpoint = Configuration.AuthorizationEndpoint.ToString();
            return global::Android.Net.Uri.Parse(endpoint + (endpoint.Contains('?') ? "&" : "?")
                + string.Join("&", query.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value))));
        }

        internal JsonObject ToJson()
        {
            return new JsonObject
            {
                ["configuration"] = Configuration.ToJson(),
                ["clientId"] = ClientId,
                ["responseType"] = ResponseType,
                ["redirectUri"] = RedirectUri.ToString(),
                ["scope"] = Scope,
                ["state"] = State,
            };
        }

        internal static AuthorizationRequest FromJson(JsonObject json)
        {
            return new AuthorizationRequest(
                AuthorizationServiceConfiguration.FromJson(json["configuration"].AsObject()),
                (string)json["clientId"],
                (string)json["responseType"],
                global::Android.Net.Uri.Parse((string)json["redirectUri"]),
                (string)json["scope"],
                (string)json["state"]);
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AuthorizationServiceConfiguration configuration;
            private readonly string clientId;
            private readonly string responseType;
            private readonly global::Android.Net.Uri redirectUri;
            private string scope;

            public Builder(AuthorizationServiceConfiguration configuration, string clientId, string responseType, global::Android.Net.Uri redirectUri)
            {
                this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
                this.clientId = string.IsNullOrEmpty(clientId) ? throw new ArgumentException("client ID cannot be null or empty") : clientId;
                this.responseType = string.IsNullOrEmpty(responseType) ? throw new ArgumentException("expected response type cannot be null or empty") : responseType;
                this.redirectUri = redirectUri ?? throw new ArgumentNullException(nameof(redirectUri));
            }

            public Builder SetScope(string scope)
            {
                this.scope = string.IsNullOrWhiteSpace(scope) ? null : scope;
                return this;
            }

            public AuthorizationRequest Build()
            {
                // The 16 random bytes give 24 Base64 characters ending in "==", so the state is 22
                // URL-safe characters, as in AppAuth's default. Unlike AppAuth's builder, no nonce
                // or PKCE code verifier is made, so the request sent carries neither.
                string state = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
                return new AuthorizationRequest(configuration, clientId, responseType, redirectUri, scope, state);
            }
        }
    }
}
