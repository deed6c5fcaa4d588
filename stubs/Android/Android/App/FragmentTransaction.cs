// Stand-in for Android's android.app.FragmentTransaction: the fragment operations to make at once.
// Commit schedules them on the UI thread (they run after the committing code, as on Android) and
// may be called once (the machinery shared with the support library's, Host/FragmentOperations).
using Android.Host;

namespace Android.App
{
    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager manager;
        private readonly FragmentOperations operations = new FragmentOperations();

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment)
        {
            operations.Add(() => manager.Execute(containerViewId, fragment));
            return this;
        }

        public int Commit()
        {
            operations.Commit();
            return 0;
        }
    }
}
