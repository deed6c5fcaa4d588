using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Mobile.Util.Common.Logging;

namespace Mobile.Android
{
    /// <summary>
    /// The insurance step of the profile wizard, for a patient without a subscriber id on file: Done
    /// completes it (result Ok).
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class InsuranceActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.WizardStep);
            SetSupportActionBar(FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetTitle(Resource.String.insurance_step_title);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            FindViewById<Button>(Resource.Id.btnDone).Click += OnDoneClick;
        }

        void OnDoneClick(object sender, EventArgs e)
        {
            try
            {
                SetResult(Result.Ok);
                Finish();
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Insurance step done failed");
            }
        }
    }
}
