using Android.App;
using Mobile.DAL.Common.SharedPreferencesDAL;

namespace Mobile.SAL.Common
{
    /// <summary>
    /// Settings shared by every service call.
    /// </summary>
    public static class ServiceConfiguration
    {
        private const string PreferencesName = "ServiceConfiguration";
        private const string SplashScreenServerUrlKey = "SplashScreenServerUrl";
        private const string TestServerUrlKey = "TestServerUrl";
        private const string ServiceBaseUrlSetting = "service_base_url";

        private static readonly PreferencesDAL Preferences = new PreferencesDAL(PreferencesName);

        /// <summary>
        /// When set, RESTProvider sends it as a bearer token instead of basic credentials.
        /// </summary>
        public static string BearerAuthToken { get; set; }

        /// <summary>
        /// The server a participant link named; held for this run only.
        /// </summary>
        public static string SplashScreenInvitedParticipantServerUrl { get; set; }

        /// <summary>
        /// The server the services call: the invited-participant URL, else the chosen splash-screen
        /// instance, else the test-server URL, else the app's service_base_url setting.
        /// </summary>
        public static string ServerUrl
        {
            get
            {
                var url = SplashScreenInvitedParticipantServerUrl;
                if (string.IsNullOrEmpty(url))
                    url = GetSplashScreenServerUrl();
                if (string.IsNullOrEmpty(url))
                    url = Preferences.GetString(TestServerUrlKey);
                if (string.IsNullOrEmpty(url))
                    url = GetServiceBaseUrlSetting();
                return url?.TrimEnd('/');
            }
        }

        /// <summary>
        /// A path such as "api/account/login" on the current server.
        /// </summary>
        public static string GetServiceUrl(string path)
        {
            return ServerUrl + "/" + path;
        }

        public static void UpdateTestServerUrl(string url)
        {
            Preferences.SetString(TestServerUrlKey, url);
        }

        public static string GetSplashScreenServerUrl()
        {
            return Preferences.GetString(SplashScreenServerUrlKey);
        }

        public static void UpdateSplashScreenServerUrl(string url)
        {
            Preferences.SetString(SplashScreenServerUrlKey, url);
        }

        private static string GetServiceBaseUrlSetting()
        {
            var context = Application.Context;
            var id = context.Resources.GetIdentifier(ServiceBaseUrlSetting, "string", context.PackageName);
            return id == 0 ? null : context.Resources.GetString(id);
        }
    }
}
