// Stand-in for Android's android.app.Fragment (the framework one, not the support library's): a
// part of an activity's screen with its own view. A FragmentTransaction attaches it to its activity
// and puts the view OnCreateView returns into the container the transaction names.
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Fragment : Java.Lang.Object
    {
        /// <summary>The activity the fragment is attached to; null until its transaction runs.</summary>
        public Activity Activity { get; private set; }

        /// <summary>The view OnCreateView returned, once it has run.</summary>
        public View View { get; private set; }

        /// <summary>The fragment's own set-up, before its view is made.</summary>
        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        /// <summary>Attaches the fragment and adds its view to the container (FragmentManager's moveToState).</summary>
        internal void PerformAdd(Activity activity, ViewGroup container)
        {
            Activity = activity;
            OnCreate(null);
            View = OnCreateView(activity.LayoutInflater, container, null);
            if (View != null && container != null)
                container.AddView(View);
        }
    }
}
