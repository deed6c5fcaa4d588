// Stand-in for Android's Typeface style constants (Xamarin's Android.Graphics.TypefaceStyle),
// with the framework's values.
namespace Android.Graphics
{
    public enum TypefaceStyle
    {
        Normal = 0,
        Italic = 2,
    }
}
