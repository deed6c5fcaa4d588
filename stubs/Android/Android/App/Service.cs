// Stand-in for Android's android.app.Service: an app component without a screen, created by the
// system with the app's context when something is delivered to it.
namespace Android.App
{
    public class Service : Content.ContextWrapper
    {
        public Service() : base(null)
        {
        }
    }
}
