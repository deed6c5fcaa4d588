using System;
using System.Collections.Generic;
using Mobile.DOL.Common;
using Mobile.SAL.Common;
using Mobile.SAL.Common.DataTransferObjects.Response;

namespace Mobile.BLL.Common.BusinessObjects
{
    /// <summary>
    /// The app's user: what the version check tells before login, and what the login reply tells.
    /// </summary>
    public class User
    {
        public static User Instance { get; } = new User();

        private string _supportPhoneNumber;

        private User()
        {
        }

        /// <summary>
        /// The login reply's Settings.
        /// </summary>
        public LoginSettings _loginSettings;

        public string UserName { get; private set; }
        public string Password { get; internal set; }
        public bool UsingIDPAuthorization { get; set; }
        public bool PasswordChangeRequired { get; internal set; }
        /// <summary>
        /// Set by a login refused with ben_future: the date the benefits start, as the server gave
        /// it.
        /// </summary>
        public string BenefitsStartDate { get; internal set; }
        public List<Patient> Patients { get; private set; }
        public Patient UserPatient { get; private set; }
        public List<PatientVisit> ActiveVisits { get; private set; }

        public string GoogleAnalyticsId { get; private set; }
        public Version MinimumSupportedVersion { get; private set; }
        public string AvailableAppVersion { get; private set; }
        public List<IdentityProvider> IdpList { get; private set; }

        public string GetSupportPhoneNumber()
        {
            return _supportPhoneNumber;
        }

        /// <summary>
        /// A visit the user has just requested joins the active ones (once).
        /// </summary>
        public void AddActiveVisit(PatientVisit visit)
        {
            if (ActiveVisits == null)
                ActiveVisits = new List<PatientVisit>();
            if (!ActiveVisits.Exists(v => v.PatientVisitIdEncrypted == visit.PatientVisitIdEncrypted))
                ActiveVisits.Add(visit);
        }

        /// <summary>
        /// Forgets the login: the user must log in again.
        /// </summary>
        public void SignOut()
        {
            UserName = null;
            Password = null;
            Patients = null;
            UserPatient = null;
            ActiveVisits = null;
            _loginSettings = null;
            ServiceConfiguration.BearerAuthToken = null;
        }

        public IdentityProvider GetIdentityProvider(string type)
        {
            return IdpList?.Find(x => x.Type == type);
        }

        internal void SetAppVersionInfo(AppVersionInfoResponse response)
        {
            Version minimum;
            GoogleAnalyticsId = response.GoogleAnalyticsId;
            MinimumSupportedVersion = Version.TryParse(response.MinimumSupportedVersion, out minimum) ? minimum : null;
            AvailableAppVersion = response.AvailableAppVersion;
            IdpList = response.IdentityProviders;
            _supportPhoneNumber = response.SupportPhoneNumber;
        }

        internal void SetLogin(UserAccountResponse response, string userName, string password)
        {
            UserName = userName;
            Password = password;
            PasswordChangeRequired = response.UserInfo.PasswordChangeRequired;
            BenefitsStartDate = null;
            Patients = response.Patients ?? new List<Patient>();
            UserPatient = Patients.Find(x => x.PatientIdEncrypted == response.UserInfo.PatientIdEncrypted);
            ActiveVisits = response.ActiveVisists ?? new List<PatientVisit>();
            _loginSettings = response.LoginSettings;
        }
    }
}
