// Stand-in for Android's Context.MODE_* values (Xamarin's Android.Content.FileCreationMode).
namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
    }
}
