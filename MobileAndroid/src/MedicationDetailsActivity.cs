/*
 * Edits one medication handed in as JSON. OnCreate deserializes the medication and the frequency
 * list, fills the dosage field and adds one radio button per frequency, keeping _frequencyButtons
 * index-aligned with _frequencies. OnSaveClick requires a dosage, maps the checked button's index
 * back to its frequency id, and returns the updated medication as JSON.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.DOL.Common;
using Mobile.Util.Common.Logging;
using Newtonsoft.Json;

namespace Mobile.Android
{
    /// <summary>
    /// Edits a medication's dosage and how often it is taken (one of the service's frequencies,
    /// handed in with EXTRA_PATIENT_DETAILS). Save returns the medication, echoing
    /// EXTRA_EDIT_MEDICATION; a dosage is required.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MedicationDetailsActivity : BaseActivity
    {
        private Medication _medication;
        private List<MedicationFrequency> _frequencies;
        /// <summary>
        /// Filled in the same order as _frequencies, so index i in either list refers to the same
        /// frequency.
        /// </summary>
        private readonly List<RadioButton> _frequencyButtons = new List<RadioButton>();

        private EditText _etDosage;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // A missing extra is read as "", and a null result falls back to a new Medication, so
            // the fields below always have an object to read.
            _medication = JsonConvert.DeserializeObject<Medication>(Intent.GetStringExtra(ApplicationSession.EXTRA_MEDICATION_DETAILS) ?? "") ?? new Medication();
            var patientDetails = JsonConvert.DeserializeObject<PatientDetails>(Intent.GetStringExtra(ApplicationSession.EXTRA_PATIENT_DETAILS) ?? "");
            // Without patient details no frequency buttons are created, and saving then stores 0
            // as the frequency id.
            _frequencies = patientDetails?.MedicationFrequencies ?? new List<MedicationFrequency>();

            SetContentView(Resource.Layout.MedicationDetails);
            SetSupportActionBar(FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetTitle(Resource.String.medication_details_title);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            FindViewById<TextView>(Resource.Id.txtMedication).Text = _medication.Description;
            _etDosage = FindViewById<EditText>(Resource.Id.etDosage);
            _etDosage.Text = _medication.Dosage;

            var group = FindViewById<RadioGroup>(Resource.Id.rgFrequency);
            foreach (MedicationFrequency frequency in _frequencies)
            {
                var button = new RadioButton(this) { Text = frequency.Description };
                group.AddView(button);
                // The medication's current frequency starts checked; when no frequency id matches,
                // no button is checked.
                button.Checked = frequency.MedicationFrequencyDirectionsId == _medication.MedicationFrequencyDirectionsId;
                _frequencyButtons.Add(button);
            }

            FindViewById<Button>(Resource.Id.btnSave).Click += OnSaveClick;
        }

        void OnSaveClick(object sender, EventArgs e)
        {
            try
            {
                UIHelper.HideSoftKeyboard(this);
                if (string.IsNullOrWhiteSpace(_etDosage.Text))
                {
                    _etDosage.Error = GetString(Resource.String.medication_details_dosage_required);
                    return;
                }

                _medication.Dosage = _etDosage.Text.Trim();
                // FindIndex gives -1 when no button is checked, and that case stores 0. Example:
                // with three frequencies and the second one checked, the index is 1, so
                // _frequencies[1]'s id is saved.
                int chosen = _frequencyButtons.FindIndex(b => b.Checked);
                _medication.MedicationFrequencyDirectionsId = chosen < 0 ? 0 : _frequencies[chosen].MedicationFrequencyDirectionsId;

                var data = new Intent();
                data.PutExtra(ApplicationSession.EXTRA_MEDICATION_DETAILS, JsonConvert.SerializeObject(_medication));
                // The edit flag is passed back unchanged (false when it was not handed in), so the
                // result carries the same flag the screen was started with.
                data.PutExtra(ApplicationSession.EXTRA_EDIT_MEDICATION, Intent.GetBooleanExtra(ApplicationSession.EXTRA_EDIT_MEDICATION, false));
                SetResult(Result.Ok, data);
                Finish();
            }
            catch (Exception ex)
            {
                // No result is set on an exception, so the screen stays open with its edits.
                Logger.Instance.Error(ex, "Save medication details failed");
            }
        }
    }
}
