// Stand-in for AppAuth's net.openid.appauth.AuthorizationResponse: what the provider sent back to
// the redirect URI (the code and the state) with the request it answers. It reaches the app in
// the extras of the authorization's completion Intent, as JSON, as AppAuth sends it.
using System.Text.Json.Nodes;
using Android.Content;

namespace OpenId.AppAuth
{
    public class AuthorizationResponse : Java.Lang.Object
    {
        internal const string ExtraResponse = "net.openid.appauth.AuthorizationResponse";

        internal AuthorizationResponse(AuthorizationRequest request, string state, string authorizationCode)
        {
            Request = request;
            State = state;
            AuthorizationCode = authorizationCode;
        }

        internal AuthorizationRequest Request { get; }

        internal string State { get; }

        internal string AuthorizationCode { get; }

        /// <summary>The response an authorization's completion Intent carries, or null.</summary>
        public static AuthorizationResponse FromIntent(Intent dataIntent)
        {
            if (dataIntent == null || !dataIntent.HasExtra(ExtraResponse))
                return null;
            return FromJson(JsonNode.Parse(dataIntent.GetStringExtra(ExtraResponse)).AsObject());
        }

        /// <summary>The token request that exchanges this response's code.</summary>
        public TokenRequest CreateTokenExchangeRequest()
        {
            if (AuthorizationCode == null)
                throw new Java.Lang.IllegalStateException("authorizationCode not available for exchange request");
            return new TokenRequest(Request.Configuration, Request.ClientId, TokenRequest.GrantTypeAuthorizationCode, Request.RedirectUri, AuthorizationCode);
        }

        internal Intent ToIntent()
        {
            return new Intent().PutExtra(ExtraResponse, ToJson().ToJsonString());
        }

        internal JsonObject ToJson()
        {
            return new JsonObject
            {
                ["request"] = Request.ToJson(),
                ["state"] = State,
                ["code"] = AuthorizationCode,
            };
        }

        internal static AuthorizationResponse FromJson(JsonObject json)
        {
            return new AuthorizationResponse(AuthorizationRequest.FromJson(json["request"].AsObject()), (string)json["state"], (string)json["code"]);
        }
    }
}
