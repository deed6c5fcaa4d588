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
