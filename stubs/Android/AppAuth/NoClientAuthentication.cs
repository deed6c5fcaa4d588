// Stand-in for AppAuth's net.openid.appauth.NoClientAuthentication: a public client (no secret),
// which only names itself with client_id.
using System.Collections.Generic;

namespace OpenId.AppAuth
{
    internal sealed class NoClientAuthentication : Java.Lang.Object, IClientAuthentication
    {
        internal static readonly NoClientAuthentication Instance = new NoClientAuthentication();

        private NoClientAuthentication()
        {
        }

        public IDictionary<string, string> GetRequestParameters(string clientId)
        {
            return new Dictionary<string, string> { ["client_id"] = clientId };
        }
    }
}
