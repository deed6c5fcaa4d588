using Android.App;
using Android.Content;

namespace Mobile.DAL.Common.SharedPreferencesDAL
{
    /// <summary>
    /// Reads and writes one named SharedPreferences file of the application context; each write
    /// is committed at once, so it survives a restart.
    /// </summary>
    public class PreferencesDAL
    {
        private readonly string _name;

        public PreferencesDAL(string name)
        {
            _name = name;
        }

        public string GetString(string key)
        {
            return Preferences.GetString(key, null);
        }

        public void SetString(string key, string value)
        {
            Preferences.Edit().PutString(key, value).Commit();
        }

        public bool GetBoolean(string key, bool defaultValue)
        {
            return Preferences.GetBoolean(key, defaultValue);
        }

        public void SetBoolean(string key, bool value)
        {
            Preferences.Edit().PutBoolean(key, value).Commit();
        }

        private ISharedPreferences Preferences
        {
            get { return Application.Context.GetSharedPreferences(_name, FileCreationMode.Private); }
        }
    }
}
