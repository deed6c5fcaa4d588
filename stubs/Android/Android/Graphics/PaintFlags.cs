// Stand-in for Android's Paint flag bits (Xamarin's Android.Graphics.PaintFlags), with the
// framework's values; a TextView keeps them (UnderlineText underlines it).
using System;

namespace Android.Graphics
{
    [Flags]
    public enum PaintFlags
    {
        UnderlineText = 8,
    }
}
