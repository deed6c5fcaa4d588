// Stand-in for Android's android.util.DisplayMetrics: the device's screen, a phone of 1080x1920
// pixels at 420 dpi.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; } = 1080;

        public int HeightPixels { get; } = 1920;

        public int DensityDpi { get; } = 420;

        public float Density => DensityDpi / 160f;

        public override string ToString()
        {
            return "DisplayMetrics{density=" + Density + ", width=" + WidthPixels + ", height=" + HeightPixels + ", densityDpi=" + DensityDpi + "}";
        }
    }
}
