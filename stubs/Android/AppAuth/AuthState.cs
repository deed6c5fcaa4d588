// Stand-in for AppAuth's net.openid.appauth.AuthState: where an app keeps its sign-in progress:
// the last authorization response, the last token response and the last OAuth error, with the
// access token they give. It serializes to JSON (an app carries it through an Intent's extras).
using System.Text.Json.Nodes;

namespace OpenId.AppAuth
{
    public class AuthState : Java.Lang.Object
    {
        private AuthorizationResponse lastAuthorizationResponse;
        private TokenResponse lastTokenResponse;
        private AuthorizationException authorizationException;

        public AuthState()
        {
        }

        /// <summary>The last token response's access token, unless the last step failed.</summary>
        public string AccessToken => authorizationException == null ? lastTokenResponse?.AccessToken : null;

        /// <summary>How the token requests authenticate the client: as a public client, since no
        /// registration names a secret.</summary>
        public IClientAuthentication ClientAuthentication => NoClientAuthentication.Instance;

        /// <summary>Takes an authorization's outcome; an OAuth error is kept, a general one (the
        /// network) leaves the state as it was, as AppAuth does.</summary>
        public void Update(AuthorizationResponse authResponse, AuthorizationException authException)
        {
            if (authException != null)
            {
                if (authException.Type == AuthorizationException.TypeOAuthAuthorizationError)
                    authorizationException = authException;
                return;
            }
            lastAuthorizationResponse = authResponse;
            lastTokenResponse = null;
            authorizationException = null;
        }

        /// <summary>Takes a token request's outcome, as the authorization's above.</summary>
        public void Update(TokenResponse tokenResponse, AuthorizationException authException)
        {
            if (authException != null)
            {
                if (authException.Type == AuthorizationException.TypeOAuthTokenError)
                    authorizationException = authException;
                return;
            }
            lastTokenResponse = tokenResponse;
            authorizationException = null;
        }

        public string JsonSerializeString()
        {
            var json = new JsonObject();
            if (lastAuthorizationResponse != null)
                json["lastAuthorizationResponse"] = lastAuthorizationResponse.ToJson();
            if (lastTokenResponse != null)
                json["lastTokenResponse"] = lastTokenResponse.ToJson();
            if (authorizationException != null)
                json["authorizationException"] = authorizationException.ToJson();
            return json.ToJsonString();
        }

        /// <exception cref="Org.Json.JSONException">The text is not a serialized AuthState.</exception>
        public static AuthState JsonDeserialize(string jsonStr)
        {
            JsonObject json;
            try
            {
                json = JsonNode.Parse(jsonStr ?? "") as JsonObject;
            }
            catch (System.Text.Json.JsonException e)
            {
                throw new Org.Json.JSONException(e.Message);
            }
            if (json == null)
                throw new Org.Json.JSONException("Value " + jsonStr + " cannot be converted to AuthState");
            var state = new AuthState();
            if (json["lastAuthorizationResponse"] is JsonObject authorization)
                state.lastAuthorizationResponse = AuthorizationResponse.FromJson(authorization);
            if (json["lastTokenResponse"] is JsonObject token)
                state.lastTokenResponse = TokenResponse.FromJson(token);
            if (json["authorizationException"] is JsonObject failure)
                state.authorizationException = AuthorizationException.FromJson(failure);
            return state;
        }
    }
}
