/*
 * Shows the server instances named in a string-array resource, stores the URL of the one tapped
 * through ServiceConfiguration, then finishes with Ok. The title and URL arrays are read in
 * parallel, so they must match in length and order.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Mobile.SAL.Common;
using Mobile.Util.Common.Logging;

namespace Mobile.Android
{
    /// <summary>
    /// The splash-screen flavor's choice of server instance: a tap keeps the matching URL and
    /// returns Ok; leaving without a choice returns FirstUser.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar")]
    public class ServerInstanceSelectActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ExtrasActivity);

            SetSupportActionBar(FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetTitle(Resource.String.title_select_app_instance);

            var titles = Resources.GetStringArray(Resource.Array.select_app_instance_option_titles);
            var urls = Resources.GetStringArray(Resource.Array.select_app_instance_values);
            var list = FindViewById<ListView>(Resource.Id.listView_extras);
            // Row n shows titles[n]; the tap handler takes urls[n] by the same position.
            list.Adapter = new ArrayAdapter<string>(this, Resource.Layout.ListRow, titles);
            list.ItemClick += (sender, e) =>
            {
                try
                {
                    ServiceConfiguration.UpdateSplashScreenServerUrl(urls[e.Position]);
                    SetResult(Result.Ok);
                    Finish();
                }
                catch (Exception ex)
                {
                    // A failed update leaves the screen open with no result set.
                    Logger.Instance.Error(ex, "Selecting the server instance failed");
                }
            };
        }

        public override void OnBackPressed()
        {
            // Skips base's handling, so the system back button sets the same result as
            // GoBackRequested.
            GoBackRequested();
        }

        protected override void GoBackRequested()
        {
            SetResult(Result.FirstUser);
            Finish();
        }
    }
}
