using System;

using Android.App;
using Android.Media;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Mobile.DOL.Common;
using Newtonsoft.Json;

namespace Mobile.Android {

    /// <summary>
    /// An NOT an index style dialog.  Actually just want a blank dialog into which
    /// we can put a layout
    /// </summary>
    [Activity (Theme = "@style/DORVINIXThemeDialog")]
    public class AppDialogActivity : AppCompatActivity
    {
        private NotificationType _notifType;
        private string _notifMsg;
        private PatientVisit _patientVisit;

        /// <summary>
        /// called when the activity is created.  Allows the user to either press ok to finish the activity or cancel
        /// </summary>
        /// <param name="bundle">Bundle.</param>
        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);
            Bundle extras = Intent.Extras;
            if (extras != null)
            {
                // A missing type extra reads as 0, which then picks whichever notification type
                // has the value 0.
                _notifType = (NotificationType)extras.GetInt(ApplicationSession.EXTRA_NOTIF_TYPE);
                _notifMsg = extras.GetString(ApplicationSession.EXTRA_NOTIF_MSG);
                // The visit is only read when its extra is present and non-empty, so it stays null
                // otherwise.
                if (!String.IsNullOrEmpty (extras.GetString (ApplicationSession.EXTRA_PATIENT_VISIT)))
                    _patientVisit = JsonConvert.DeserializeObject<PatientVisit>(extras.GetString(ApplicationSession.EXTRA_PATIENT_VISIT));
            }

            SetContentView (Resource.Layout.AppDialogLayout);

            var cancelButton = FindViewById<Button>(Resource.Id.cancelButton);
            var okButton = FindViewById<Button>(Resource.Id.okButton);

			// For discharge and diagnostic orders both buttons are relabelled: OK views the
			// details (the summary) and cancel only closes the dialog.
			if (_notifType == NotificationType.ViewDischarge || _notifType == NotificationType.DiagnosticOrderReady)
			{
				cancelButton.Text = GetString(Resource.String.notification_more_options);
				okButton.Text = GetString(Resource.String.notification_view_details);
			}
			else if (_notifType == NotificationType.InactivityWarning)
			{
				// The inactivity warning leaves only OK, so the user cannot cancel it.
				cancelButton.Visibility = ViewStates.Gone;
			}
			

			cancelButton.Click += OnCancelClicked;
            okButton.Click += OnOkClicked;

            var txtDesc = FindViewById<TextView>(Resource.Id.description);
            if (string.IsNullOrWhiteSpace(_notifMsg))
            {
                txtDesc.Text = GetString(Resource.String.app_notification_title);
            }
            else
            {
                txtDesc.Text = _notifMsg;
            }
            
            // Play sound and vibrate
            try
            {
                // Sound and vibration are wrapped together, so a failure in playback also skips
                // the vibration but never stops the dialog from showing.
                global::Android.Net.Uri notification = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
                Ringtone r = RingtoneManager.GetRingtone(ApplicationContext, notification);
                r.Play();

				Vibrator vibrator = (Vibrator)this.GetSystemService ("vibrator");
				// The pattern alternates wait and buzz times in milliseconds: 1 ms wait, then
				// three 200 ms buzzes 400 ms apart, and -1 means no repeat.
				vibrator.Vibrate(new long[]{1, 200, 400, 200, 400, 200, 400}, -1);
            }
            catch (Exception ex)
            {
                Mobile.Util.Common.Logging.Logger.Instance.Error(ex, "Exception playing sound/vibration for notification.");
            }
        }

        /// <summary>
        /// On ok has been clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void OnOkClicked(object sender, EventArgs e)
		{
			switch(_notifType)
			{
				case NotificationType.DoctoryIsReady:
                    // The dialog is finished only after the visit start call completes.
                    RunOnUiThread(async () =>
                    {
                        // These branches assume the visit extra was sent; without it the visit is
                        // null here.
                        _patientVisit.ShowProviderReadyPrompt = true;
                        await UIHelper.StartEvisit(this, _patientVisit);
						
						Finish();
					});
					break;
            	case NotificationType.ViewDischarge:
    				UIHelper.LaunchDischargeActivity(this, _patientVisit.PatientVisitIdEncrypted);
                    Finish();
    				break;
				case NotificationType.DiagnosticOrderReady:
					UIHelper.LaunchDischargeActivity(this, _patientVisit.PatientVisitIdEncrypted);
					Finish();
					break;
				default:
					Finish();
					break;
			}
		}

        /// <summary>
        /// On cancel has been clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void OnCancelClicked(object sender, EventArgs e)
		{
			Finish();
		}
    }
}
