using Android.Support.V7.App;
using Android.Views;

namespace Mobile.Android
{
    /// <summary>
    /// Base of the app's screens with a toolbar: the toolbar's up arrow goes through
    /// GoBackRequested, as the screens route their back key. While one is in front, the user's
    /// inactivity is counted from its coming to the front or the last touch.
    /// </summary>
    public class BaseActivity : AppCompatActivity
    {
        protected override void OnResume()
        {
            base.OnResume();
            HelperUtilities.ActivityManager.Instance.RestartInactivityTimer(this);
        }

        public override void OnUserInteraction()
        {
            base.OnUserInteraction();
            HelperUtilities.ActivityManager.Instance.RestartInactivityTimer(this);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == global::Android.Resource.Id.Home)
            {
                GoBackRequested();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Leaves the screen. A screen overrides it to set a result or to ask before leaving.
        /// </summary>
        protected virtual void GoBackRequested()
        {
            Finish();
        }
    }
}
