/*
 * Lets the user choose a medication, or a drug allergy, for the patient and hands the choice back
 * to the calling screen as JSON in the result intent. OnCreate reads the mode and the patient
 * details from the intent, wires the search box, button and list, and draws the first list. Each
 * keystroke rebuilds _matches and the list through ShowMatches, so a tapped row's position always
 * indexes _matches. A pick or a typed name ends in SetResult(Result.Ok) and Finish; on failure the
 * error is logged and the screen stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.DOL.Common;
using Mobile.Util.Common.Logging;
using Newtonsoft.Json;

namespace Mobile.Android
{
    /// <summary>
    /// Picks a medication from the service's list, searched by the text typed, or adds the name
    /// typed. In allergy mode (EXTRA_IS_MEDICATION_ALLERGY) it returns a drug allergy with the
    /// medication's MedicationId (only listed medications can be picked); else a new medication.
    /// Medications already on the patient's list are left out.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SelectMedicationActivity : BaseActivity
    {
        private bool _allergyMode;
        private PatientDetails _patientDetails;
        /// <summary>
        /// Kept in the same order as the list adapter's rows, so a row position is an index into
        /// it; it starts empty until ShowMatches fills it.
        /// </summary>
        private List<Medication> _matches = new List<Medication>();

        private EditText _etSearch;
        private Button _btnAddTyped;
        private ListView _listMedications;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            _allergyMode = Intent.GetBooleanExtra(ApplicationSession.EXTRA_IS_MEDICATION_ALLERGY, false);
            // A missing extra is deserialized from an empty string, and the fallback then gives an
            // empty PatientDetails, so later lookups have an object to read.
            _patientDetails = JsonConvert.DeserializeObject<PatientDetails>(Intent.GetStringExtra(ApplicationSession.EXTRA_PATIENT_DETAILS) ?? "") ?? new PatientDetails();

            SetContentView(Resource.Layout.SelectMedication);
            SetSupportActionBar(FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetTitle(_allergyMode ? Resource.String.select_drug_allergy_title : Resource.String.select_medication_title);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            _etSearch = FindViewById<EditText>(Resource.Id.etSearch);
            _btnAddTyped = FindViewById<Button>(Resource.Id.btnAddTyped);
            _listMedications = FindViewById<ListView>(Resource.Id.listMedications);

            // Every edit of the search text redraws the list and the add button.
            _etSearch.TextChanged += (sender, e) => ShowMatches();
            _btnAddTyped.Click += OnAddTypedClick;
            _listMedications.ItemClick += OnMedicationClick;

            // Empty search text matches every name, so the screen opens with the whole list, less
            // what the patient already has.
            ShowMatches();
        }

        /// <summary>
        /// The listed medications whose name holds the text typed, and the button that adds the
        /// text itself when no name is exactly that.
        /// </summary>
        private void ShowMatches()
        {
            string text = _etSearch.Text.Trim();
            // IndexOf with an empty string returns 0, so an empty search keeps every medication; a
            // null list gives none.
            _matches = (_patientDetails.Medications ?? new List<Medication>())
                .Where(m => !OnPatientsList(m) && m.Description.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                .OrderBy(m => m.Description, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
            _listMedications.Adapter = new ArrayAdapter<string>(this, Resource.Layout.ListRow, _matches.Select(m => m.Description).ToList());

            // Example: typing "aspirin" hides the button when "Aspirin" is listed, but shows it
            // when only "Aspirin 81 mg" is.
            bool canAddTyped = !_allergyMode && text.Length > 0
                && !_matches.Any(m => string.Equals(m.Description, text, StringComparison.CurrentCultureIgnoreCase));
            _btnAddTyped.Text = GetString(Resource.String.select_medication_add_typed, text);
            _btnAddTyped.Visibility = canAddTyped ? ViewStates.Visible : ViewStates.Gone;
        }

        private bool OnPatientsList(Medication medication)
        {
            // Matching is by MedicationId only, not by name.
            if (_allergyMode)
                return _patientDetails.PatientAllergies.Any(a => a.MedicationId == medication.MedicationId);
            return _patientDetails.PatientMedications.Any(m => m.MedicationId == medication.MedicationId);
        }

        void OnMedicationClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // The position is valid because _matches was set together with the adapter the row
                // came from.
                Medication picked = _matches[e.Position];
                if (_allergyMode)
                {
                    var allergy = new Allergy { MedicationId = picked.MedicationId, Description = picked.Description };
                    var data = new Intent();
                    data.PutExtra(ApplicationSession.EXTRA_ALLERGY_DETAILS, JsonConvert.SerializeObject(allergy));
                    SetResult(Result.Ok, data);
                    Finish();
                }
                else
                {
                    ReturnMedication(picked.MedicationId, picked.Description);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Pick medication failed");
            }
        }

        void OnAddTypedClick(object sender, EventArgs e)
        {
            try
            {
                // A typed name carries MedicationId 0, as it has no entry on the service's list.
                ReturnMedication(0, _etSearch.Text.Trim());
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Add typed medication failed");
            }
        }

        /// <summary>
        /// A new medication gets a negative PatientMedicationId below the patient's others, so an
        /// edit before it is saved finds it.
        /// </summary>
        private void ReturnMedication(long medicationId, string description)
        {
            // DefaultIfEmpty(0) gives 0 for a patient with no medications, so the new id is -1.
            // Example: ids {12, -2} give -3; ids {5, 9} give -1, since Math.Min caps the start at
            // 0.
            long lowest = _patientDetails.PatientMedications.Select(m => m.PatientMedicationId).DefaultIfEmpty(0).Min();
            var medication = new Medication
            {
                PatientMedicationId = Math.Min(lowest, 0) - 1,
                MedicationId = medicationId,
                Description = description
            };
            var data = new Intent();
            data.PutExtra(ApplicationSession.EXTRA_MEDICATION_DETAILS, JsonConvert.SerializeObject(medication));
            // The result says this is not an edit of an existing medication.
            data.PutExtra(ApplicationSession.EXTRA_EDIT_MEDICATION, false);
            SetResult(Result.Ok, data);
            Finish();
        }
    }
}
