/*
 * Collects an insurance subscriber id, plus an insurance name in add mode, then either hands them
 * back to the caller or saves the id with the server. OnCreate reads the mode flag once into
 * _addInsurance. That flag decides whether the name field is shown and which branch OnDoneClick
 * takes. IsFilled drives validation by setting or clearing each field's error. After a failed save
 * the server's messages are shown and the screen stays open; after an exception it is logged and
 * the screen likewise stays.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Mobile.Android.UIUtilities;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.DOL.Common;
using Mobile.SAL.Common.DataTransferObjects.Request;
using Mobile.SAL.Common.ServiceAccess;
using Mobile.Util.Common.Localization;
using Mobile.Util.Common.Logging;
using Newtonsoft.Json;

namespace Mobile.Android
{
    /// <summary>
    /// The insurance step of the profile wizard, for a patient without a subscriber id on file
    /// (EXTRA_PATIENT_ID_ENCRYPTED): Done sends the id to be kept on file and returns Ok. From the
    /// payment step (EXTRA_PAYMENT_SCREEN_ADD_INSURANCE) it takes a new insurance's name too and
    /// returns the insurance (EXTRA_ADD_INSURANCE) without sending it.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class InsuranceActivity : BaseActivity
    {
        /// <summary>
        /// Set once in OnCreate from the intent. It is false when the extra is absent, so the
        /// screen then only saves the subscriber id.
        /// </summary>
        private bool _addInsurance;
        private EditText _etInsuranceName;
        private EditText _etSubscriberId;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Insurance);
            SetSupportActionBar(FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetTitle(Resource.String.insurance_step_title);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            _addInsurance = Intent.GetBooleanExtra(ApplicationSession.EXTRA_PAYMENT_SCREEN_ADD_INSURANCE, false);
            _etInsuranceName = FindViewById<EditText>(Resource.Id.etInsuranceName);
            // Gone rather than Invisible, so the hidden name field takes no space; in that mode
            // OnDoneClick never checks it.
            _etInsuranceName.Visibility = _addInsurance ? ViewStates.Visible : ViewStates.Gone;
            _etSubscriberId = FindViewById<EditText>(Resource.Id.etSubscriberId);
            FindViewById<Button>(Resource.Id.btnDone).Click += OnDoneClick;
        }

        /// <summary>
        /// async void because it is an event handler, so every exception has to be caught inside
        /// it, which the catch below does.
        /// </summary>
        async void OnDoneClick(object sender, EventArgs e)
        {
            try
            {
                UIHelper.HideSoftKeyboard(this);
                // Both fields show their errors at once (& does not stop at the first).
                if (!(IsFilled(_etSubscriberId, Resource.String.insurance_subscriber_id_required)
                    & (!_addInsurance || IsFilled(_etInsuranceName, Resource.String.insurance_name_required))))
                {
                    return;
                }
                if (_addInsurance)
                {
                    // Both values are trimmed, so "  ABC " is returned as "ABC". Whitespace-only
                    // text was already rejected by IsFilled.
                    var insurance = new PatientRetailInsuranceInfo { PayerName = _etInsuranceName.Text.Trim(), MemberId = _etSubscriberId.Text.Trim() };
                    var data = new Intent();
                    data.PutExtra(ApplicationSession.EXTRA_ADD_INSURANCE, JsonConvert.SerializeObject(insurance));
                    // Nothing goes to the server in this mode; the caller receives the JSON and
                    // decides what to do with it.
                    SetResult(Result.Ok, data);
                    Finish();
                    return;
                }

                var patientIdEncrypted = Intent.GetStringExtra(ApplicationSession.EXTRA_PATIENT_ID_ENCRYPTED);
                // SaveInsurance = true asks the service to keep the id on file for the patient,
                // not just use it once.
                var request = new UseSavedOrNewInsuranceInfoRequest { SubscriberId = _etSubscriberId.Text.Trim(), SaveInsurance = true };
                ServiceResponse response;
                // The using block disposes the progress view as soon as the call returns or
                // throws.
                using (new ProgressView(this, Localize.TextPleaseWait.t(this)))
                {
                    response = await new PatientService(User.Instance.UserName, User.Instance.Password).UseSavedOrNewInsuranceInfo(patientIdEncrypted, request);
                }
                if (!response.Successful)
                {
                    MessageAlert.ShowAlertOKForErrorCode(this, Resource.String.AlertTitleError, response.Messages);
                    return;
                }

                // Updates the cached patient, so its missing-id flag is off without a reload. A
                // patient not found in the cached list is skipped silently.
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
                // No result is set here, so the screen stays open and Done can be pressed again.
                Logger.Instance.Error(ex, "Insurance done failed");
            }
        }

        /// <summary>
        /// Shows the error on an empty field, clears it on a filled one.
        /// </summary>
        private bool IsFilled(EditText field, int errorId)
        {
            // Whitespace-only text counts as empty: "   " gets the error, while " 12 " does not.
            field.Error = string.IsNullOrWhiteSpace(field.Text) ? GetString(errorId) : null;
            // The result is read back from Error, so it is true exactly when the error was just
            // cleared.
            return field.Error == null;
        }
    }
}
