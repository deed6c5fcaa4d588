// Stand-in for Android's android.graphics.drawable.Drawable: a drawable resource loaded from the
// app's Resources/drawable folder, known by its name (nothing the text screen draws).
namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        internal Drawable(string name)
        {
            Name = name;
        }

        internal string Name { get; }
    }
}
