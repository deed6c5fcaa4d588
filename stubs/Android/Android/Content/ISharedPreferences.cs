// Stand-in for Android's android.content.SharedPreferences: a named store of typed values that
// outlives the app's process (the host keeps it as a JSON file under its data folder).
namespace Android.Content
{
    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();

        bool GetBoolean(string key, bool defValue);

        string GetString(string key, string defValue);
    }
}
