// Stand-in for Android's android.location package, which EVisitActivity imports though it calls
// nothing in it: the package's Location type, so that the namespace exists.
namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
    }
}
