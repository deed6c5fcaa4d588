// Stand-in for Android's color ints as Xamarin's Android.Graphics.Color struct: an ARGB value that
// converts to the int the framework takes.
namespace Android.Graphics
{
    public struct Color
    {
        private readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public static Color Black => new Color(unchecked((int)0xFF000000));

        public static Color Gray => new Color(unchecked((int)0xFF808080));

        public static Color Green => new Color(unchecked((int)0xFF00FF00));

        public int ToArgb()
        {
            return argb;
        }

        public static implicit operator int(Color color)
        {
            return color.argb;
        }

        public override string ToString()
        {
            return "#" + argb.ToString("X8");
        }
    }
}
