// Stand-in for AppAuth's net.openid.appauth.ClientAuthentication (Xamarin's
// IClientAuthentication): how a client proves itself to the token endpoint, as the form fields it
// adds to the request.
using System.Collections.Generic;

namespace OpenId.AppAuth
{
    public interface IClientAuthentication
    {
        IDictionary<string, string> GetRequestParameters(string clientId);
    }
}
