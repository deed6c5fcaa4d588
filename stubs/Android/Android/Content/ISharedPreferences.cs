// Stand-in for Android's android.content.SharedPreferences: a named store of typed values that
// outlives the app's process (the host keeps it as a JSON file under its data folder).
namespace Android.Content
{
    public interface ISharedPreferences
    {
        bool Contains(string key);

        ISharedPreferencesEditor Edit();

        bool GetBoolean(string key, bool defValue);

        int GetInt(string key, int defValue);

        long GetLong(string key, long defValue);

        string GetString(string key, string defValue);
    }
}
