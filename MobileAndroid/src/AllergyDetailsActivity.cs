/*
 * Runs in one of two modes, chosen once by the EXTRA_EDIT_ALLERGY flag. Edit mode deserializes one
 * Allergy and shows its name with its reaction. Add mode builds a radio button for each handed-in
 * choice plus an Other button that reveals a text field. OnSaveClick picks the mode through
 * _editedAllergy, builds or updates an Allergy, and returns it as JSON with Result.Ok. Failed
 * validation keeps the screen open.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Mobile.Android.UIUtilities;
using Mobile.DOL.Common;
using Mobile.Util.Common.Logging;
using Newtonsoft.Json;

namespace Mobile.Android
{
    /// <summary>
    /// Adds a non-drug allergy, picked from the list handed in (EXTRA_NON_DRUG_ALLERGIES) or typed
    /// after choosing Other, with its reaction; or, with EXTRA_EDIT_ALLERGY, edits the reaction of
    /// the allergy handed in (EXTRA_ALLERGY_DETAILS). Save returns the allergy.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AllergyDetailsActivity : BaseActivity
    {
        /// <summary>
        /// The AllergyId of a typed allergy, which the medical history gives an id of its own.
        /// </summary>
        private const long OtherAllergyId = -1;

        /// <summary>
        /// Non-null only in edit mode. OnSaveClick tests it first, which keeps it from reading
        /// _rbOther, since _rbOther is left null in that mode.
        /// </summary>
        private Allergy _editedAllergy;
        private List<Allergy> _choices = new List<Allergy>();
        /// <summary>
        /// Button i was built from _choices[i] in the same loop, so FindIndex over these buttons
        /// gives the index into _choices. The Other button is kept apart and is not in this list.
        /// </summary>
        private readonly List<RadioButton> _choiceButtons = new List<RadioButton>();
        private RadioButton _rbOther;

        private EditText _etOtherAllergy;
        private EditText _etReaction;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.AllergyDetails);
            SetSupportActionBar(FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetTitle(Resource.String.allergy_details_title);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            _etOtherAllergy = FindViewById<EditText>(Resource.Id.etOtherAllergy);
            _etReaction = FindViewById<EditText>(Resource.Id.etReaction);

            if (Intent.GetBooleanExtra(ApplicationSession.EXTRA_EDIT_ALLERGY, false))
            {
                // The ?? guards leave a blank Allergy when deserializing yields null, so later
                // reads of Description and Reaction need no null check.
                _editedAllergy = JsonConvert.DeserializeObject<Allergy>(Intent.GetStringExtra(ApplicationSession.EXTRA_ALLERGY_DETAILS) ?? "") ?? new Allergy();
                var name = FindViewById<TextView>(Resource.Id.txtAllergy);
                name.Text = _editedAllergy.Description;
                name.Visibility = ViewStates.Visible;
                _etReaction.Text = _editedAllergy.Reaction;
            }
            else
            {
                _choices = JsonConvert.DeserializeObject<List<Allergy>>(Intent.GetStringExtra(ApplicationSession.EXTRA_NON_DRUG_ALLERGIES) ?? "") ?? new List<Allergy>();
                var group = FindViewById<RadioGroup>(Resource.Id.rgAllergies);
                group.Visibility = ViewStates.Visible;
                foreach (Allergy allergy in _choices)
                {
                    var button = new RadioButton(this) { Text = allergy.Description };
                    // All buttons sit in one RadioGroup, so checking one unchecks the rest and at
                    // most one is checked at save.
                    group.AddView(button);
                    _choiceButtons.Add(button);
                }
                _rbOther = new RadioButton(this) { Text = GetString(Resource.String.allergy_details_other) };
                group.AddView(_rbOther);
                // The typed text is kept while the field is hidden, but it is read only if Other
                // is checked at save.
                _rbOther.CheckedChange += (sender, e) => _etOtherAllergy.Visibility = e.IsChecked ? ViewStates.Visible : ViewStates.Gone;
            }

            FindViewById<Button>(Resource.Id.btnSave).Click += OnSaveClick;
        }

        void OnSaveClick(object sender, EventArgs e)
        {
            try
            {
                UIHelper.HideSoftKeyboard(this);
                // A blank reaction becomes null rather than an empty string; otherwise leading and
                // trailing spaces are cut.
                string reaction = string.IsNullOrWhiteSpace(_etReaction.Text) ? null : _etReaction.Text.Trim();
                Allergy allergy;
                if (_editedAllergy != null)
                {
                    allergy = _editedAllergy;
                    allergy.Reaction = reaction;
                }
                else if (_rbOther.Checked)
                {
                    // Setting Error marks the field, and returning leaves the screen open with no
                    // result set, so the user can correct it.
                    if (string.IsNullOrWhiteSpace(_etOtherAllergy.Text))
                    {
                        _etOtherAllergy.Error = GetString(Resource.String.allergy_details_other_required);
                        return;
                    }
                    allergy = new Allergy { AllergyId = OtherAllergyId, Description = _etOtherAllergy.Text.Trim(), Reaction = reaction };
                }
                else
                {
                    int chosen = _choiceButtons.FindIndex(b => b.Checked);
                    if (chosen < 0)
                    {
                        MessageAlert.ShowAlertOk(this, GetString(Resource.String.allergy_details_pick_title), GetString(Resource.String.allergy_details_pick_message));
                        return;
                    }
                    // The new Allergy copies only the picked choice's id and description, so other
                    // fields of the handed-in object do not travel back.
                    allergy = new Allergy { AllergyId = _choices[chosen].AllergyId, Description = _choices[chosen].Description, Reaction = reaction };
                }

                var data = new Intent();
                data.PutExtra(ApplicationSession.EXTRA_ALLERGY_DETAILS, JsonConvert.SerializeObject(allergy));
                SetResult(Result.Ok, data);
                Finish();
            }
            catch (Exception ex)
            {
                // A failure is only logged: no result is set and the screen stays open.
                Logger.Instance.Error(ex, "Save allergy details failed");
            }
        }
    }
}
