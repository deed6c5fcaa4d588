// Stand-in for Android's android.content.SharedPreferences.Editor: changes collected, then written
// at once by Commit (synchronously, returns success).
namespace Android.Content
{
    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);

        ISharedPreferencesEditor PutString(string key, string value);

        bool Commit();
    }
}
