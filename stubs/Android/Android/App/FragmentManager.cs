// Stand-in for Android's android.app.FragmentManager: an activity's framework fragments. A
// transaction begun here runs on the UI thread after the code that committed it, as Android's
// pending transactions do; the fragments it added are kept here.
using System.Collections.Generic;

namespace Android.App
{
    public class FragmentManager : Java.Lang.Object
    {
        private readonly Activity activity;
        private readonly List<Fragment> added = new List<Fragment>();

        internal FragmentManager(Activity activity)
        {
            this.activity = activity;
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        /// <summary>Adds a fragment's view under the container of the activity's view tree.</summary>
        internal void Execute(int containerViewId, Fragment fragment)
        {
            if (activity.IsFinishing)
                return;
            var container = Host.FragmentOperations.Container(activity, containerViewId, fragment);
            added.Add(fragment);
            fragment.PerformAdd(activity, container);
        }
    }
}
