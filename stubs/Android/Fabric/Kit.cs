// Stand-in for the Fabric SDK's io.fabric.sdk.android.Kit: one SDK that Fabric starts (its
// identifier names it in Fabric's log).
namespace IO.Fabric.Sdk.Android
{
    public abstract class Kit : Java.Lang.Object
    {
        public abstract string Identifier { get; }
    }
}
