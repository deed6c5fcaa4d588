/*
 * Keeps two choices in the "UserPreferences" file through PreferencesDAL, which commits each write
 * at once: whether to remember the user name, and the name itself.
 */
using Mobile.DAL.Common.SharedPreferencesDAL;

namespace Mobile.BLL.Common.BusinessObjects
{
    /// <summary>
    /// The user's choices kept on the phone between runs.
    /// </summary>
    public class UserPreferences
    {
        private const string RememberUserNameKey = "RememberUserName";
        private const string UserNameKey = "UserName";

        private readonly PreferencesDAL _preferences = new PreferencesDAL("UserPreferences");

        public bool GetRememberUserName()
        {
            // Off (false) until a value has been saved.
            return _preferences.GetBoolean(RememberUserNameKey, false);
        }

        public void SetRememberUserName(bool remember)
        {
            _preferences.SetBoolean(RememberUserNameKey, remember);
        }

        public string GetUserName()
        {
            // Null when no user name has been saved.
            return _preferences.GetString(UserNameKey);
        }

        public void SetUserName(string userName)
        {
            _preferences.SetString(UserNameKey, userName);
        }
    }
}
