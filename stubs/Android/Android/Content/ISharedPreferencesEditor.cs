// Stand-in for Android's android.content.SharedPreferences.Editor: changes collected, then written
// at once by Commit (synchronously, returns success) or Apply.
namespace Android.Content
{
    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);

        ISharedPreferencesEditor PutInt(string key, int value);

        ISharedPreferencesEditor PutLong(string key, long value);

        ISharedPreferencesEditor PutString(string key, string value);

        bool Commit();

        void Apply();
    }
}
