// Stand-in for AppAuth's ClientAuthentication.UnsupportedAuthenticationMethod (Xamarin's
// ClientAuthenticationUnsupportedAuthenticationMethod): thrown by AuthState.ClientAuthentication
// when a client registration names a token endpoint method AppAuth lacks. There are no
// registrations here (the client is public), so nothing throws it.
namespace OpenId.AppAuth
{
    public class ClientAuthenticationUnsupportedAuthenticationMethod : Java.Lang.Exception
    {
    }
}
