/*
 * Shows a visit's discharge summary. OnCreate builds the screen and toolbar, then on the UI thread
 * awaits Visit.GetDischarge for the encrypted visit ID carried in the intent, showing a progress
 * view while the call runs. It then fills the summary text, or shows an alert with the server's
 * messages.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Mobile.Android.UIUtilities;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.Util.Common.Localization;
using Mobile.Util.Common.Logging;
using ToolbarCompat = Android.Support.V7.Widget.Toolbar;

namespace Mobile.Android
{
    /// <summary>
    /// The discharge of a visit: the provider's summary, loaded from the server. When the server
    /// refuses, OK on the alert closes the screen.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar")]
    public class DischargeActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Discharge);
            SetSupportActionBar(FindViewById<ToolbarCompat>(Resource.Id.toolbar));
            SupportActionBar.SetTitle(Resource.String.title_discharge);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // The lambda is async, so OnCreate returns before the load finishes, and any exception
            // must be caught inside the lambda, as the catch below does.
            RunOnUiThread(async () =>
            {
                try
                {
                    GetDischargeResponse response;
                    // The using block disposes the ProgressView as soon as the await completes or
                    // throws, before the response is read.
                    using (new ProgressView(this, Localize.TextPleaseWait.t(this)))
                    {
                        response = await Visit.GetDischarge(Intent.GetStringExtra(ApplicationSession.EXTRA_PATIENT_VISIT_ID_ENCRYPTED));
                    }

                    // Discharge is read only when Successful is true; on failure, only Messages is
                    // used.
                    if (response.Successful)
                        FindViewById<TextView>(Resource.Id.dischargeSummary).Text = response.Discharge.Summary;
                    else
                        MessageAlert.ShowAlertOKForErrorCode(this, Resource.String.discharge_failed_title, response.Messages, Finish);
                }
                catch (Exception ex)
                {
                    // A failure here is only logged: no alert is shown, and the screen stays open.
                    Logger.Instance.Error(ex, "Load discharge failed");
                }
            });
        }
    }
}
