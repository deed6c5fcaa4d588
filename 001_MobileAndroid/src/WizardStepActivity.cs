using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Mobile.Util.Common.Logging;

namespace Mobile.Android
{
    /// <summary>
    /// A step of the profile wizard shown as a titled screen: Done completes it (result Ok).
    /// </summary>
    public abstract class WizardStepActivity : BaseActivity
    {
        protected abstract int TitleId { get; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.WizardStep);
            SetSupportActionBar(FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetTitle(TitleId);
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
                Logger.Instance.Error(ex, "Wizard step done failed");
            }
        }
    }
}
