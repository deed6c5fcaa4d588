// Stand-in for Xamarin's Android.Util.ComplexUnitType (android.util.TypedValue's COMPLEX_UNIT_*):
// the unit a dimension is given in.
namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5
    }
}
