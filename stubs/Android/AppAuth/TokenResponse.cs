// Stand-in for AppAuth's net.openid.appauth.TokenResponse: the provider's answer to a token
// request: the access token.
using System.Text.Json.Nodes;

namespace OpenId.AppAuth
{
    public class TokenResponse : Java.Lang.Object
    {
        internal TokenResponse(string accessToken)
        {
            AccessToken = accessToken;
        }

        public string AccessToken { get; }

        internal JsonObject ToJson()
        {
            return new JsonObject { ["access_token"] = AccessToken };
        }

        internal static TokenResponse FromJson(JsonObject json)
        {
            return new TokenResponse((string)json["access_token"]);
        }
    }
}
