// Stand-in for AppAuth's net.openid.appauth.AuthorizationException (Xamarin's OpenId.AppAuth):
// why a discovery, authorization or token request failed: a general error (the network, a bad
// document or reply) or the OAuth error the provider answered. It travels back to the app in an
// Intent's extras as JSON, as AppAuth sends it.
using System.Text.Json.Nodes;
using Android.Content;

namespace OpenId.AppAuth
{
    public class AuthorizationException : Java.Lang.Exception
    {
        internal const string ExtraException = "net.openid.appauth.AuthorizationException";
        internal const int TypeGeneralError = 0;
        internal const int TypeOAuthAuthorizationError = 1;
        internal const int TypeOAuthTokenError = 2;

        internal AuthorizationException(int type, string error, string errorDescription) : base(errorDescription ?? error)
        {
            Type = type;
            Error = error;
            ErrorDescription = errorDescription;
        }

        internal int Type { get; }

        internal string Error { get; }

        internal string ErrorDescription { get; }

        /// <summary>The exception an authorization's completion Intent carries, or null.</summary>
        public static AuthorizationException FromIntent(Intent data)
        {
            if (data == null || !data.HasExtra(ExtraException))
                return null;
            return FromJson(JsonNode.Parse(data.GetStringExtra(ExtraException)).AsObject());
        }

        internal Intent ToIntent()
        {
            return new Intent().PutExtra(ExtraException, ToJson().ToJsonString());
        }

        internal JsonObject ToJson()
        {
            return new JsonObject
            {
                ["type"] = Type,
                ["error"] = Error,
                ["errorDescription"] = ErrorDescription,
            };
        }

        internal static AuthorizationException FromJson(JsonObject json)
        {
            return new AuthorizationException((int)json["type"], (string)json["error"], (string)json["errorDescription"]);
        }

        public override string ToString()
        {
            return "AuthorizationException: " + ToJson().ToJsonString();
        }
    }
}
