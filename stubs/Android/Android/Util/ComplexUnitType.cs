// Stand-in for Xamarin's Android.Util.ComplexUnitType (android.util.TypedValue's COMPLEX_UNIT_*):
// the unit a dimension is given in.
namespace Android.Util
{
    public enum ComplexUnitType
    {
        Dip = 1
    }
}
