// Stand-in for Android's Typeface style constants (Xamarin's Android.Graphics.TypefaceStyle),
// with the framework's values; a TextView keeps the style set on it.
namespace Android.Graphics
{
    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3,
    }
}
