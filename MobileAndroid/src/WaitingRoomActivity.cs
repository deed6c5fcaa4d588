using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Mobile.Android.UIUtilities;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.Util.Common.Localization;
using Mobile.Util.Common.Logging;
using Newtonsoft.Json;
using ToolbarCompat = Android.Support.V7.Widget.Toolbar;

namespace Mobile.Android
{
    /// <summary>
    /// The waiting room of a requested visit: it tells the server that the patient waits, and
    /// shows the server's waiting message, worded for a provider of the patient's own health plan
    /// or for a Dorvora provider. When the server refuses, OK on the alert closes the screen.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class WaitingRoomActivity : BaseActivity
    {
        /// <summary>
        /// Whether a provider of the patient's health plan (not a Dorvora one) takes the visit.
        /// </summary>
        public const string EXTRA_CLIENT_PROVIDER = "ClientProvider";

        private Visit _visit;
        private bool _clientProvider;
        private TextView _message;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.WaitingRoom);

            var toolbar = FindViewById<ToolbarCompat>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetTitle(Resource.String.title_waiting_room);

            _message = FindViewById<TextView>(Resource.Id.waitingRoomMessage);
            _visit = JsonConvert.DeserializeObject<Visit>(Intent.GetStringExtra(ApplicationSession.EXTRA_PATIENT_VISIT));
            _clientProvider = Intent.GetBooleanExtra(EXTRA_CLIENT_PROVIDER, false);

            RunOnUiThread(async () =>
            {
                await EnterWaitingRoom();
            });
        }

        private async Task EnterWaitingRoom()
        {
            try
            {
                EnterWaitingRoomResponse response;
                using (new ProgressView(this, Localize.TextPleaseWait.t(this)))
                {
                    response = await _visit.EnterWaitingRoom();
                }

                if (response.Successful)
                {
                    _message.Text = _clientProvider
                        ? response.PatientExamClientProviderOnDemandVisitMessage
                        : response.PatientExamDorvoraProviderOnDemandVisitMessage;
                }
                else
                {
                    MessageAlert.ShowAlertOKForErrorCode(this, Resource.String.waiting_room_failed_title, response.Messages, Finish);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Enter waiting room failed");
            }
        }
    }
}
