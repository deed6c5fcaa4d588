// Stand-in for the support library's android.support.v4.app.FragmentActivity: an Activity whose
// support-library fragments its SupportFragmentManager keeps.
namespace Android.Support.V4.App
{
    public class FragmentActivity : global::Android.App.Activity
    {
        private FragmentManager supportFragmentManager;

        public FragmentManager SupportFragmentManager => supportFragmentManager ??= new FragmentManager(this);
    }
}
