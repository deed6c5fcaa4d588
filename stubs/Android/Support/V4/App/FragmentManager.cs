// Stand-in for the support library's android.support.v4.app.FragmentManager: a FragmentActivity's
// support fragments. Its transactions run on the UI thread after the code that committed them
// (the machinery shared with the framework's FragmentManager, Host/FragmentOperations).
using Android.Host;

namespace Android.Support.V4.App
{
    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity activity;

        internal FragmentManager(FragmentActivity activity)
        {
            this.activity = activity;
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        internal void ExecuteAdd(int containerViewId, Fragment fragment)
        {
            if (activity.IsFinishing)
                return;
            var container = FragmentOperations.Container(activity, containerViewId, fragment);
            fragment.PerformAdd(activity, container);
        }

        internal void ExecuteAdd(Fragment fragment, string tag)
        {
            if (activity.IsFinishing)
                return;
            fragment.Tag = tag;
            fragment.PerformAdd(activity, null);
        }

        internal void ExecuteRemove(Fragment fragment)
        {
            fragment.PerformRemove();
        }

        internal void ExecuteSetHidden(Fragment fragment, bool hidden)
        {
            if (activity.IsFinishing)
                return;
            fragment.SetHidden(hidden);
        }
    }
}
