using Android.Support.V7.App;
using Android.Views;

namespace Mobile.Android
{
    /// <summary>
    /// Base of the app's screens with a toolbar: the toolbar's up arrow goes through
    /// GoBackRequested, as the screens route their back key.
    /// </summary>
    public class BaseActivity : AppCompatActivity
    {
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
