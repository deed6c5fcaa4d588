// Stand-in for Xamarin's wrapping of a .NET object as a Java object (what an adapter's GetItem
// hands out for a plain .NET item); ToString gives the item's.
namespace Android.Runtime
{
    internal sealed class JavaObject : Java.Lang.Object
    {
        internal JavaObject(object instance)
        {
            Instance = instance;
        }

        internal object Instance { get; }

        public override string ToString()
        {
            return Instance?.ToString();
        }
    }
}
