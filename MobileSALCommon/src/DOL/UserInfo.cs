/*
 * Holds encrypted user and patient ids and a required-password-change flag.
 */
namespace Mobile.DOL.Common
{
    public class UserInfo
    {
        public string UserIdEncrypted { get; set; }
        public string PatientIdEncrypted { get; set; }
        public bool PasswordChangeRequired { get; set; }
    }
}
