// Stand-in for the support library's android.support.v4.app.Fragment: a part of a
// FragmentActivity's screen with its own view. A FragmentTransaction attaches it to its activity,
// puts the view OnCreateView returns into the container the transaction names (a fragment added
// by tag alone has none), hides or shows that view, and removes the fragment. An activity it
// starts for a result hands that result to its OnActivityResult.
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        private bool hidden;

        /// <summary>The activity the fragment is attached to; null until its transaction runs.</summary>
        public FragmentActivity Activity { get; private set; }

        /// <summary>The view OnCreateView returned, once it has run.</summary>
        public View View { get; private set; }

        /// <summary>The tag the fragment was added with, if any.</summary>
        public string Tag { get; internal set; }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Activity.StartActivityFromFragment(this, intent, requestCode);
        }

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
        }

        public string GetString(int resId)
        {
            if (Activity == null)
                throw new Java.Lang.IllegalStateException("Fragment " + GetType().Name + " not attached to a context.");
            return Activity.GetString(resId);
        }

        /// <summary>Attaches the fragment and adds its view to the container, if it has one
        /// (FragmentManager's moveToState).</summary>
        internal virtual void PerformAdd(FragmentActivity activity, ViewGroup container)
        {
            if (Activity != null)
                throw new Java.Lang.IllegalStateException("Fragment already added: " + GetType().Name);
            Activity = activity;
            View = OnCreateView(activity.LayoutInflater, container, null);
            if (View != null && container != null)
            {
                if (hidden)
                    View.Visibility = ViewStates.Gone;
                container.AddView(View);
            }
        }

        /// <summary>Takes the fragment's view off the screen and detaches it.</summary>
        internal virtual void PerformRemove()
        {
            if (Activity == null)
                return;
            View?.ParentGroup?.RemoveView(View);
            View = null;
            Activity = null;
        }

        /// <summary>A hidden fragment keeps its place and state, its view is gone from the screen.</summary>
        internal void SetHidden(bool value)
        {
            hidden = value;
            if (View != null)
                View.Visibility = value ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
