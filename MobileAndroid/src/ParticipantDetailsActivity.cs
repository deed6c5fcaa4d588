/*
 * Hosts the participant details fragment for a visit and returns its outcome to the caller. Extras
 * from the launching intent configure the fragment. When the fragment reports an invite or a
 * captured participant, the activity sets an Ok result and finishes, and the captured case also
 * returns the name and email.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Mobile.DOL.Common;
using Newtonsoft.Json;

namespace Mobile.Android
{
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ParticipantDetailsActivity : BaseActivity
    {
        private string _visitIdEncrypted;
        private VisitParticipant _participant;
		private bool _isManagingParticipants;

        private ParticipantDetailsFragment _fragment;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                _visitIdEncrypted = Intent.GetStringExtra(ApplicationSession.EXTRA_PATIENT_VISIT_ID_ENCRYPTED);
				_isManagingParticipants = Intent.GetBooleanExtra(ApplicationSession.EXTRA_IS_MANAGING_PARTICIPANT, false);
				var participantJSON = Intent.GetStringExtra(ApplicationSession.EXTRA_VISIT_PARTICIPANT);
                // The participant JSON is optional; without it _participant stays null when passed
                // to the fragment.
                if (!string.IsNullOrWhiteSpace(participantJSON))
                {
                    _participant = JsonConvert.DeserializeObject<VisitParticipant>(participantJSON);
                }

                SetContentView(Android.Resource.Layout.ParticipantDetails);

				var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
				SetSupportActionBar(toolbar);
				SupportActionBar.SetTitle(Resource.String.TitleParticipants);
				SupportActionBar.SetDisplayShowHomeEnabled(true);
				SupportActionBar.SetDisplayHomeAsUpEnabled(true);


				// Uses the platform FragmentManager, not the support one, to place the fragment in
				// its container.
				var transaction = FragmentManager.BeginTransaction();

                _fragment = new ParticipantDetailsFragment(_visitIdEncrypted, _participant, _isManagingParticipants);
                // An invite ends with Ok and no data, so the caller can only tell that someone was
                // invited.
                _fragment.OnParticipantInvited += delegate
                {
                    SetResult(Result.Ok);
                    Finish();
                };
                // Returns the captured participant's name and email as extras on the result
                // intent.
                _fragment.OnParticipantCaptured += (o, e) =>
                {
                    var i = new global::Android.Content.Intent();
                    i.PutExtra(ApplicationSession.EXTRA_VISIT_INVITED_PARTICIPANT_NAME, e.ParticipantName);
                    i.PutExtra(ApplicationSession.EXTRA_VISIT_INVITED_PARTICIPANT_EMAIL, e.ParticipantEmail);

                    SetResult(Result.Ok, i);
                    Finish();
                };

                transaction.Add(Resource.Id.PastParticipantFragment_Container, _fragment);

                transaction.Commit();
            }
            catch (Exception ex)
            {
                // On failure the error page is started, but this activity is not finished.
                Mobile.Util.Common.Logging.Logger.Instance.Error(ex, "Failed to load Participant details");
                StartActivity(typeof(ErrorPageActivity));
            }
        }
    }
}
