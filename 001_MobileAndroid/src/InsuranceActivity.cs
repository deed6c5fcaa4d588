using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Mobile.Android.UIUtilities;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.DOL.Common;
using Mobile.SAL.Common.DataTransferObjects.Request;
using Mobile.SAL.Common.ServiceAccess;
using Mobile.Util.Common.Localization;
using Mobile.Util.Common.Logging;

namespace Mobile.Android
{
    /// <summary>
    /// The insurance step of the profile wizard, for a patient without a subscriber id on file
    /// (EXTRA_PATIENT_ID_ENCRYPTED): Done sends the id to be kept on file and returns Ok.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class InsuranceActivity : BaseActivity
    {
        private EditText _etSubscriberId;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Insurance);
            SetSupportActionBar(FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetTitle(Resource.String.insurance_step_title);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            _etSubscriberId = FindViewById<EditText>(Resource.Id.etSubscriberId);
            FindViewById<Button>(Resource.Id.btnDone).Click += OnDoneClick;
        }

        async void OnDoneClick(object sender, EventArgs e)
        {
            try
            {
                UIHelper.HideSoftKeyboard(this);
                if (string.IsNullOrWhiteSpace(_etSubscriberId.Text))
                {
                    _etSubscriberId.Error = GetString(Resource.String.insurance_subscriber_id_required);
                    return;
                }

                var patientIdEncrypted = Intent.GetStringExtra(ApplicationSession.EXTRA_PATIENT_ID_ENCRYPTED);
                var request = new UseSavedOrNewInsuranceInfoRequest { SubscriberId = _etSubscriberId.Text.Trim(), SaveInsurance = true };
                ServiceResponse response;
                using (new ProgressView(this, Localize.TextPleaseWait.t(this)))
                {
                    response = await new PatientService(User.Instance.UserName, User.Instance.Password).UseSavedOrNewInsuranceInfo(patientIdEncrypted, request);
                }
                if (!response.Successful)
                {
                    MessageAlert.ShowAlertOKForErrorCode(this, Resource.String.AlertTitleError, response.Messages);
                    return;
                }

                var patient = User.Instance.Patients.Find(p => p.PatientIdEncrypted == patientIdEncrypted);
                if (patient != null)
                {
                    patient.HasMissingRteSubscriberId = false;
                }
                SetResult(Result.Ok);
                Finish();
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Insurance done failed");
            }
        }
    }
}
