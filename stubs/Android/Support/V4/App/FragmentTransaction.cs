// Stand-in for the support library's android.support.v4.app.FragmentTransaction: the fragment
// operations to make at once (add, hide, show, remove). Commit schedules them on the UI thread, as on
// Android, and may be called once.
using Android.Host;

namespace Android.Support.V4.App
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
            operations.Add(() => manager.ExecuteAdd(containerViewId, fragment));
            return this;
        }

        /// <summary>Adds a fragment without a view container (a DialogFragment shows its dialog).</summary>
        public FragmentTransaction Add(Fragment fragment, string tag)
        {
            operations.Add(() => manager.ExecuteAdd(fragment, tag));
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            operations.Add(() => manager.ExecuteRemove(fragment));
            return this;
        }

        public FragmentTransaction Hide(Fragment fragment)
        {
            operations.Add(() => manager.ExecuteSetHidden(fragment, true));
            return this;
        }

        public FragmentTransaction Show(Fragment fragment)
        {
            operations.Add(() => manager.ExecuteSetHidden(fragment, false));
            return this;
        }

        public int Commit()
        {
            operations.Commit();
            return 0;
        }
    }
}
