using System.Collections.Generic;
using Mobile.DOL.Common;

namespace Mobile.SAL.Common.DataTransferObjects.Response
{
    /// <summary>
    /// The app versions the server supports, plus what the login screen needs before anyone logs
    /// in: the analytics id, the support phone number and the sign-in providers.
    /// </summary>
    public class AppVersionInfoResponse : ServiceResponse
    {
        public string AvailableAppVersion { get; set; }
        public string MinimumSupportedVersion { get; set; }
        public string GoogleAnalyticsId { get; set; }
        public string SupportPhoneNumber { get; set; }
        public List<IdentityProvider> IdentityProviders { get; set; }
    }
}
