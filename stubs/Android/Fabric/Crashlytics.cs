// Stand-in for Crashlytics' com.crashlytics.android.Crashlytics, the crash-reporting kit Fabric
// starts; it reports nothing here.
using IO.Fabric.Sdk.Android;

namespace Com.Crashlytics.Android
{
    public class Crashlytics : Kit
    {
        public override string Identifier => "com.crashlytics.sdk.android:crashlytics";
    }
}
