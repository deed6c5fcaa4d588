/*
 * Shows a thank-you screen after an exam and offers to continue into a participant visit. Continue
 * validates the participant token passed in the intent and, on success, starts the participant
 * visit and closes this screen; Finish just closes it.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using Mobile.Android.UIUtilities;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.DOL.Common;
using Mobile.DOL.Communication.Requests;
using Mobile.SAL.Common.DataTransferObjects.Request;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.Util.Common.Localization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Mobile.Android
{
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ExamCompleteActivity : AppCompatActivity
    {
		private string _participantToken;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// May be null or blank, in which case Continue does nothing.
			_participantToken = Intent.GetStringExtra(ApplicationSession.EXTRA_PARTICIPANT_TOKEN);

			SetContentView(Android.Resource.Layout.ExamComplete);
			FindViewById<TextView>(Resource.Id.ExamComplete_Banner).Text = string.Format(Localize.TextThanksForUsingFormat.t(this), Localize.TitleCompanyName.t(this));

			var btnContinue = FindViewById<Button>(Resource.Id.ExamComplete_BtnContinue);
			btnContinue.Click += delegate { ValidateParticipant(); };

			var btnFinish = FindViewById<Button>(Resource.Id.ExamComplete_BtnFinish);
			btnFinish.PaintFlags = btnFinish.PaintFlags | PaintFlags.UnderlineText;
			btnFinish.Click += delegate { Finish(); };
		}


		/// <summary>
		/// Runs the validation asynchronously on the UI thread behind a progress view, which is
		/// disposed once the awaited call returns. When the call succeeds, the same Visit object
		/// that validated the token is passed on. Otherwise the response messages appear in an
		/// error alert and the screen stays open.
		/// </summary>
		private void ValidateParticipant()
		{
			if (!string.IsNullOrWhiteSpace(_participantToken))
			{
				RunOnUiThread(async () =>
				{
					using (var progress = new UIUtilities.ProgressView(this, Localize.TextLoadingVisit.t(this), Localize.TextPleaseWait.t(this)))
					{
						Visit participantVisit = new Visit();

						ValidateParticipantTokenResponse response = await participantVisit.ValidateVisitParticipantToken(_participantToken);
						if (response.Successful)
						{
							UIHelper.StartParticipantEvisit(participantVisit);
							Finish();
						}
						else
							UIUtilities.MessageAlert.ShowAlertOKForErrorCode(this, Resource.String.TextAlertTitleDorvinixError, response.Messages);
					}
				});
			}
		}
	}
}
