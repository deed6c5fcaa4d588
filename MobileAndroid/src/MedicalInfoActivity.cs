/*
 * Shows and edits a patient's medications, allergies, medical conditions and social history
 * answers, then saves them through PatientDetails and, in the setup wizard, moves on to the PCP or
 * insurance screens. OnCreate reads the intent extras and binds views; OnResume starts
 * GetMedicalInfo, which fetches the details, builds pick lists of catalogue allergies and
 * conditions the patient does not yet have, and calls SetupFields to bind three RecyclerView
 * adapters and the question rows. Add, edit and remove actions change the lists inside
 * _patientDetails that the adapters were given, then set _changesPending. Picker screens send
 * their choice back as JSON through OnActivityResult. Saving runs from the toolbar submit item or
 * from the unsaved-changes prompt on back, and it first checks that every social history question
 * is answered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Mobile.Android.Adapters;
using Mobile.Android.UIUtilities;
using Mobile.BLL.Common;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.DAL.Common.SharedPreferencesDAL;
using Mobile.DOL.Common;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.Util.Common.Localization;
using Mobile.Util.Common.Logging;
using Newtonsoft.Json;
using Fragment = Android.Support.V4.App.Fragment;

namespace Mobile.Android
{
    /// <summary>
    /// The theme has no system action bar, so OnCreate installs the layout's toolbar as the support
    /// action bar.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class MedicalInfoActivity : BaseActivity, View.IOnClickListener
    {
		/// <summary>
		/// These two values are the positions of the drug and non-drug entries in the list that
		/// OnAddMedicationAllergyClick shows, so they must follow that list's order.
		/// </summary>
		private const int ALLERGY_TYPE_DRUG = 0;
		private const int ALLERGY_TYPE_NON_DRUG = 1;

		/// <summary>
		/// Each request code routes a child screen's result to its own branch in OnActivityResult.
		/// </summary>
		private readonly int REQUEST_CODE_MEDICATIONS 						= 1; 
		private readonly int REQUEST_CODE_ALLERGIES 						= 2; 
		private readonly int REQUEST_CODE_PCP 								= 3; 
		private readonly int REQUEST_CODE_RTE_INSURANCE_SUBSCRIBER_ID		= 4;

		/// <summary>
		/// Marks a user-typed "other" entry. Other-allergy results carry this id, and new other
		/// medical conditions are given it for both of their ids.
		/// </summary>
		private const int ADD_ALLERGY_OTHER_ID = -1;

		private bool 			_wizardMode;
		private bool 			_isDependent;

		/// <summary>
		/// Copied from the intent and passed on to the PCP and insurance screens. It also picks
		/// between the wizard-return branches in DisplayPcp and SaveChanges.
		/// </summary>
		private bool 			_checkUpdateMedicalProfile;
		private string _patientIdEncrypted;

		private PatientDetails _patientDetails;
		private Patient _selectedPatient;

		private Button _btnAddMedication;
		private Button _btnAddMedicationAllergy;
		private Button _btnAddMedicalCondition;

		/// <summary>
		/// Set by every add, edit, remove or answer change. GoBackRequested reads it to decide
		/// whether to prompt before leaving.
		/// </summary>
		private bool _changesPending;

		private LinearLayout _llSocialHistory;

		List<SocialHistoryQuestion> _socialHistoryQuestions = new List<SocialHistoryQuestion>();
		private bool _isChild;

		// Data lists
		List<Allergy> 			 _allergies = new List<Allergy> ();
		/// <summary>
		/// Catalogue medical conditions that are not on the patient's list. This is the source for
		/// the add-condition dialog, and OnMedicalConditionSelected indexes into it by position.
		/// </summary>
		List<MedicalCondition> 	 _medicalConditions = new List<MedicalCondition>();

		IComparer<Allergy> _sortAllergiesComparer = new SortAllergies ();
		IComparer<MedicalCondition> _sortMedicalConditionsComparer = new SortMedicalConditions();

		/// <summary>
		/// A static field, so it is shared by every instance of this activity for the life of the
		/// process. Each other-allergy takes the next lower value (-2, -3, ...), which never equals
		/// ADD_ALLERGY_OTHER_ID.
		/// </summary>
		static long _otherAllergyTempId = -1;



		// RecyclerView adapter and layout data
		private RecyclerView _rvMedications;
		private MedicationRecyclerViewAdapter _medicationsAdapter;
		private DividerItemDecoration _decoratorMedications;

		private RecyclerView _rvAllergies;
		private AllergyRecyclerViewAdapter _allergiesAdapter;
		private DividerItemDecoration _decoratorAllergies;

		private RecyclerView _rvMedicalConditions;
		private MedicalConditionRecyclerViewAdapter _medicalConditionsAdapter;
		private DividerItemDecoration _decoratorMedicalConditions;



		/// <summary>
		/// Any failure while reading extras or binding views is logged and sends the user to the
		/// error page. The lists are not loaded here; OnResume starts that.
		/// </summary>
		protected override void OnCreate(Bundle bundle)
		{
			try
			{
				base.OnCreate(bundle);

				_wizardMode 				= this.Intent.GetBooleanExtra	(ApplicationSession.EXTRA_SETUP_WIZARD, false);
				_isDependent				= this.Intent.GetBooleanExtra	(ApplicationSession.EXTRA_IS_DEPENDENT, false);
				_patientIdEncrypted					= Intent.GetStringExtra (ApplicationSession.EXTRA_PATIENT_ID_ENCRYPTED);
				_isChild 					= this.Intent.GetBooleanExtra	(ApplicationSession.EXTRA_IS_CHILD, false);
				_checkUpdateMedicalProfile 	= this.Intent.GetBooleanExtra	(ApplicationSession.EXTRA_UPDATE_MEDICAL_PROFILE_FROM_EVISIT_PATIENT_WIZARD, false);

				// Setup UI
				SetContentView(Resource.Layout.MedicalInfo);
				var toolbar = base.FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
				SetSupportActionBar(toolbar);

				SupportActionBar.SetDisplayShowHomeEnabled(true);
				SupportActionBar.SetDisplayHomeAsUpEnabled(true);
				SupportActionBar.SetTitle(Resource.String.NavTitle_SharedMedicalHistory);

				// Selected Patient's demographics
				if (!String.IsNullOrEmpty(_patientIdEncrypted))
				{
					// Find returns null when no patient matches, and _selectedPatient also stays
					// null when no id was passed. DisplayPcp checks for null before it uses this.
					_selectedPatient = User.Instance.Patients.Find(x => x.PatientIdEncrypted.Equals(_patientIdEncrypted));
				}

				

				_btnAddMedication = base.FindViewById<Button>(Resource.Id.btnAddMedication);
				_btnAddMedication.Click += OnAddMedicationClick;

				_btnAddMedicationAllergy = base.FindViewById<Button>(Resource.Id.btnAddMedicationAllergy);
				_btnAddMedicationAllergy.Click += OnAddMedicationAllergyClick;

				_btnAddMedicalCondition = base.FindViewById<Button>(Resource.Id.btnAddMedicalCondition);
				_btnAddMedicalCondition.Click += OnAddMedicalConditionClick;

				_rvMedications = base.FindViewById<RecyclerView>(Resource.Id.rvMedications);
				_rvAllergies = base.FindViewById<RecyclerView>(Resource.Id.rvAllergies);
				_rvMedicalConditions = base.FindViewById<RecyclerView>(Resource.Id.rvMedicalConditions);
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Failed to load medical info page");

				StartActivity(typeof(ErrorPageActivity));
			}
		}

		protected override void OnPause()
		{
			base.OnPause();
		}

		protected override void OnStart()
		{
			base.OnStart();
		}

		protected override void OnStop()
		{
			base.OnStop();
		}

		protected override void OnRestart()
		{
			base.OnRestart();
		}

		protected override void OnResume()
		{
			base.OnResume();

			try
			{
				if (_patientDetails == null)
				{
					// GetMedicalInfo assigns _patientDetails before it calls the service, so this
					// check is false after the first attempt, whether that attempt worked or not.
					// Returning from child screens therefore keeps the local, unsaved edits.
					RunOnUiThread(async () => await GetMedicalInfo());
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "On resume failed");
			}
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (requestCode == REQUEST_CODE_MEDICATIONS)
			{
				// Response from from Select Medication screen
				if ((int)resultCode == Activity.RESULT_OK)
				{
					bool editMedication = data.GetBooleanExtra(ApplicationSession.EXTRA_EDIT_MEDICATION, false);
					string medicationDetailsJson = data.GetStringExtra(ApplicationSession.EXTRA_MEDICATION_DETAILS);
					if (string.IsNullOrWhiteSpace (medicationDetailsJson) == false)
					{
						Medication medication = JsonConvert.DeserializeObject<Medication>(medicationDetailsJson);

						if (medication != null &&
							_medicationsAdapter != null)
						{
							_changesPending = true;

							// An edit matches the existing entry by PatientMedicationId and copies
							// only the description, dosage and frequency onto it. An edit with no
							// matching entry changes nothing in the list.
							if (editMedication)
							{
								Medication editedMedication = _patientDetails.PatientMedications.Find(m => m.PatientMedicationId == medication.PatientMedicationId);
								if (editedMedication != null)
								{
									editedMedication.Description = medication.Description;
									editedMedication.Dosage = medication.Dosage;
									editedMedication.MedicationFrequencyDirectionsId = medication.MedicationFrequencyDirectionsId;
								}
							}
							else
							{
								_patientDetails.PatientMedications.Add(medication);
							}

							_medicationsAdapter.NotifyDataSetChanged();
						}
					}
				}
			}
			else if (requestCode == REQUEST_CODE_ALLERGIES)
			{
				// Response from the allergy selection screens
				if ((int)resultCode == Activity.RESULT_OK)
				{
					try
					{
						// Any failure here, such as missing JSON, is caught below and logged, and
						// the list is left as it was.
						Allergy allergy = JsonConvert.DeserializeObject<Allergy>(data.GetStringExtra(ApplicationSession.EXTRA_ALLERGY_DETAILS));

						// Medication Allergy
						Allergy updatedAllergy;
						// A positive MedicationId marks a drug allergy, which is matched by
						// medication. Any other allergy is matched by AllergyId.
						if (allergy.MedicationId > 0)
							updatedAllergy = _patientDetails.PatientAllergies.Find(a => a.MedicationId == allergy.MedicationId);
						else
							updatedAllergy = _patientDetails.PatientAllergies.Find(a => a.AllergyId == allergy.AllergyId);

						if (updatedAllergy != null)
						{
							// Update existing
							updatedAllergy.Description = allergy.Description;
							updatedAllergy.Reaction = allergy.Reaction;
						}
						else
						{
							// Add new.

							// Check for Add Other Id (treat as new).
							if (allergy.AllergyId == ADD_ALLERGY_OTHER_ID)
							{
								allergy.AllergyId = _otherAllergyTempId -= 1;
							}

							_patientDetails.PatientAllergies.Add(allergy);

						}
						_changesPending = true;

						// Only real catalogue ids (greater than 0) are taken out of the available
						// pick list. The negative temporary ids are never in that list.
						if (allergy.AllergyId > 0)
						{
							_allergies.RemoveAll(a => a.AllergyId == allergy.AllergyId);
						}

						_allergiesAdapter.NotifyDataSetChanged();
					}
					catch (Exception ex)
					{
						Logger.Instance.Error(ex, "Error adding/updating allergy list.");
					}
				}
			}
			else if (requestCode == REQUEST_CODE_PCP)
			{
				SetResult(resultCode, data);
				this.Finish();
			}
			else if (requestCode == REQUEST_CODE_RTE_INSURANCE_SUBSCRIBER_ID)
			{
				SetResult(resultCode, data);
				this.Finish();
			}
		}

		/// <summary>
		/// e.Which is the tapped position in the dialog adapter, which was built from
		/// _medicalConditions itself, so the index lines up only while that list is unchanged.
		/// </summary>
		void OnMedicalConditionSelected(object sender, DialogClickEventArgs e)
		{
			MedicalCondition medicalCondition = _medicalConditions[e.Which];




			// This is set before the free-text prompt, so it stays true even if that prompt is
			// cancelled.
			_changesPending = true;
			if (_patientDetails.PatientMedicalConditions == null)
				_patientDetails.PatientMedicalConditions = new List<MedicalCondition>();

			// An id of 0 is treated as the "other" choice. The user is asked for free text, and
			// the entry it creates is added when OK is pressed, with both ids set to -1. The
			// "other" choice itself stays in the pick list.
			if (medicalCondition.MedicalConditionId == 0)
			{
				AddOtherMedicalCondition(GetString(Resource.String.AlertTitleMedicalCondition),
					(otherText) =>
				   {
					   MedicalCondition other = new MedicalCondition
					   {
						   MedicalConditionId = ADD_ALLERGY_OTHER_ID,
						   PatientMedicalConditionId = ADD_ALLERGY_OTHER_ID,
						   Description = otherText
					   };
					   _patientDetails.PatientMedicalConditions.Add(other);
					   _medicalConditionsAdapter.NotifyDataSetChanged();
				   });
			}
			else
			{
				// Catalogue choices move from the pick list to the patient's list, so the same
				// condition cannot be added twice.
				_patientDetails.PatientMedicalConditions.Add(medicalCondition);
				_medicalConditions.Remove(medicalCondition);
			}

			_medicalConditionsAdapter.NotifyDataSetChanged();
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.medicalInfo_menu, menu);


			return base.OnCreateOptionsMenu(menu);
		}


		public override bool OnPrepareOptionsMenu(IMenu menu)
		{
			return base.OnPrepareOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			// The submit item runs the save flow asynchronously, and the method returns true so
			// the base class does not handle the item as well.
			if (Resource.Id.actionRightSubmit == item.ItemId)
			{
				RunOnUiThread(async () => await OnActionButtonClicked());
				return (true);
			}
			return base.OnOptionsItemSelected(item);
		}


		void OnAddMedicalConditionClick(object sender, EventArgs e)
		{
			try
			{
				var builder = new AlertDialog.Builder(new ContextThemeWrapper(this, Resource.Style.AlertDialogTheme));
				builder.SetTitle(Resource.String.TitleSelectAnyMedicalConditions);
				// OnMedicalConditionSelected uses the tapped position to index _medicalConditions,
				// so this adapter must be built over that same list.
				builder.SetAdapter(new MedicalConditionListAdapter(this, _medicalConditions), OnMedicalConditionSelected);
				builder.Create().Show();
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "On add medical conditions click failed");
			}

		}

		void OnAddMedicationAllergyClick(object sender, EventArgs e)
		{
			try
			{
				var builder = new AlertDialog.Builder(new ContextThemeWrapper(this, Resource.Style.AlertDialogTheme));
				builder.SetTitle(Localize.AlertTitleSelectAllergyType.t(this));
				// The order of these two strings sets the indexes checked against
				// ALLERGY_TYPE_DRUG and ALLERGY_TYPE_NON_DRUG.
				builder.SetAdapter(new StringListAdapter(this, new List<string>  { Localize.TextAllergyTypeDrug.t(this),
					Localize.TextAllergyTypeNonDrug.t(this) }), OnAllergyTypeSelected);
				builder.Create().Show();
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "MedicalInfoActivity::OnAddMedicationAllergyClick - On add medication allergy click failed");
			}
		}

		void OnAllergyTypeSelected(object sender, DialogClickEventArgs e)
		{
			switch (e.Which)
			{
				// A drug allergy is picked on the medication search screen, flagged as an allergy.
				// A non-drug allergy is picked from the available catalogue list. Both results
				// come back under REQUEST_CODE_ALLERGIES.
				case ALLERGY_TYPE_DRUG:
					{
						Intent intentSelectMedication = new Intent(this, typeof (SelectMedicationActivity));
						intentSelectMedication.PutExtra (ApplicationSession.EXTRA_PATIENT_DETAILS, JsonConvert.SerializeObject(_patientDetails));
						intentSelectMedication.PutExtra (ApplicationSession.EXTRA_IS_MEDICATION_ALLERGY, true);
						this.StartActivityForResult (intentSelectMedication,  REQUEST_CODE_ALLERGIES);

						break;
					}
				case ALLERGY_TYPE_NON_DRUG:
					{
						Intent intentSelectAllergy = new Intent(this, typeof(AllergyDetailsActivity));
						intentSelectAllergy.PutExtra(ApplicationSession.EXTRA_NON_DRUG_ALLERGIES, JsonConvert.SerializeObject(_allergies));
						this.StartActivityForResult(intentSelectAllergy, REQUEST_CODE_ALLERGIES);

						break;
					}
			}
		}

		void OnAddMedicationClick(object sender, EventArgs e)
		{
			try
			{
				Intent intentSelectMedication = new Intent(this.ApplicationContext, typeof (SelectMedicationActivity));
				intentSelectMedication.PutExtra (ApplicationSession.EXTRA_PATIENT_DETAILS, JsonConvert.SerializeObject(_patientDetails));
				this.StartActivityForResult (intentSelectMedication,  REQUEST_CODE_MEDICATIONS);
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "On add medication click failed");
			}
		}

		/// <summary>
		/// On the first call this creates the divider and the adapter over
		/// _patientDetails.PatientMedications and attaches the tap and long-press handlers once.
		/// Later calls reuse the adapter and pass it the current list.
		/// </summary>
		void LoadCurrentMedications()
		{
			try
			{
				if ((_patientDetails != null) && 
					(_patientDetails.PatientMedications != null))
				{
					if (_medicationsAdapter == null)
					{
						_decoratorMedications = new DividerItemDecoration(_rvMedications.Context, DividerItemDecoration.Vertical);
						_decoratorMedications.SetDrawable(GetDrawable(Resource.Drawable.list_card_divider));

						_medicationsAdapter = new MedicationRecyclerViewAdapter(this, _patientDetails.PatientMedications, _patientDetails.MedicationFrequencies);
						_rvMedications.SetAdapter(_medicationsAdapter);
						_rvMedications.SetLayoutManager(new LinearLayoutManager(this) { Orientation = LinearLayoutManager.Vertical });
						_rvMedications.AddItemDecoration(_decoratorMedications);

						_medicationsAdapter.ItemClick += OnMedicationDetails;
						_medicationsAdapter.ItemLongClick += OnMedicationRemoved;
					}
					else
					{
						_rvMedications.SetAdapter(_medicationsAdapter);
						_rvMedications.SetLayoutManager(new LinearLayoutManager(this) { Orientation = LinearLayoutManager.Vertical });
						_rvMedications.AddItemDecoration(_decoratorMedications);
						_medicationsAdapter.SetItems(_patientDetails.PatientMedications);
						_medicationsAdapter.NotifyDataSetChanged();


					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Load current medications failed");
			}
		}

		/// <summary>
		/// Opens the medication in edit mode. The result comes back under REQUEST_CODE_MEDICATIONS
		/// with the edit flag set, and the entry is then updated in place.
		/// </summary>
		void OnMedicationDetails(object sender, Medication medication)
		{
			try
			{
				if ((_patientDetails != null) &&
					 (_patientDetails.PatientMedications != null))
				{
					if (medication != null)
					{
						Intent intentMedicationDetails = new Intent(this, typeof(MedicationDetailsActivity));
						intentMedicationDetails.PutExtra(ApplicationSession.EXTRA_MEDICATION_DETAILS, JsonConvert.SerializeObject(medication));
						intentMedicationDetails.PutExtra(ApplicationSession.EXTRA_EDIT_MEDICATION, true);
						intentMedicationDetails.PutExtra(ApplicationSession.EXTRA_PATIENT_DETAILS, JsonConvert.SerializeObject(_patientDetails));

						this.StartActivityForResult(intentMedicationDetails, REQUEST_CODE_MEDICATIONS);
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "MedicalInfoActivity::OnMedicationDetails - failed");
			}
		}

		void OnMedicationRemoved(object sender, Medication medication)
		{
			try
			{
				if ((_patientDetails != null) &&
					(_patientDetails.PatientMedications != null) &&
					(medication != null))
				{
					// The medication is removed only after the user confirms. Declining leaves the
					// list and _changesPending untouched.
					MessageAlert.ShowAlertYesNo(this, GetString(Resource.String.AlertTitleConfirmation), GetString(Resource.String.AlertRemoveMedicalItemConfirmationMessage),
							() =>
							{
								_changesPending = true;
								_patientDetails.PatientMedications.Remove(medication);
								_medicationsAdapter.NotifyDataSetChanged();
							});
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "MedicalInfoActivity::OnMedicationRemoved - failed");
			}
		}


		/// <summary>
		/// Follows the same first-call and later-call pattern as LoadCurrentMedications, over
		/// PatientAllergies.
		/// </summary>
		void LoadCurrentMedicationAllergies()
		{
			try
			{
				if ((_patientDetails != null) &&
					(_patientDetails.PatientAllergies != null))
				{
					if (_allergiesAdapter == null)
					{
						_decoratorAllergies = new DividerItemDecoration(_rvAllergies.Context, DividerItemDecoration.Vertical);
						_decoratorAllergies.SetDrawable(GetDrawable(Resource.Drawable.list_card_divider));

						_allergiesAdapter = new AllergyRecyclerViewAdapter(this, _patientDetails.PatientAllergies);
						_rvAllergies.SetAdapter(_allergiesAdapter);
						_rvAllergies.SetLayoutManager(new LinearLayoutManager(this) { Orientation = LinearLayoutManager.Vertical });
						_rvAllergies.AddItemDecoration(_decoratorAllergies);


						_allergiesAdapter.ItemClick += OnMedicationAllergyDetails;
						_allergiesAdapter.ItemLongClick += OnMedicationAllergyRemoved;
					}
					else
					{
						_rvAllergies.SetAdapter(_allergiesAdapter);
						_rvAllergies.SetLayoutManager(new LinearLayoutManager(this) { Orientation = LinearLayoutManager.Vertical });
						_rvAllergies.AddItemDecoration(_decoratorAllergies);
						_allergiesAdapter.SetItems(_patientDetails.PatientAllergies);
						_allergiesAdapter.NotifyDataSetChanged();
					}
				}

			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Load current medication allergies failed");
			}

		}

		void OnMedicationAllergyDetails(object sender, Allergy allergy)
		{
			try
			{
				Intent intentAllergyDetails = new Intent(this, typeof(AllergyDetailsActivity));
				intentAllergyDetails.PutExtra(ApplicationSession.EXTRA_ALLERGY_DETAILS, JsonConvert.SerializeObject(allergy));
				intentAllergyDetails.PutExtra(ApplicationSession.EXTRA_EDIT_ALLERGY, true);
				// The details screen is told that this is a drug allergy when it has a positive
				// MedicationId, which matches the matching rule in OnActivityResult.
				intentAllergyDetails.PutExtra(ApplicationSession.EXTRA_IS_MEDICATION_ALLERGY, allergy.MedicationId > 0);

				this.StartActivityForResult(intentAllergyDetails, REQUEST_CODE_ALLERGIES);
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "On medication allergy selected failed");
			}
		}

		void OnMedicationAllergyRemoved(object sender, Allergy allergy)
		{
			try
			{
				if ((_patientDetails != null) &&
					(_patientDetails.PatientAllergies != null) &&
					(allergy != null))
				{

					// remove from ui and adapter
					MessageAlert.ShowAlertYesNo(this, GetString(Resource.String.AlertTitleConfirmation), GetString(Resource.String.AlertRemoveMedicalItemConfirmationMessage),
							() =>
							{
								_changesPending = true;
								_patientDetails.PatientAllergies.Remove(allergy);
								// Only catalogue allergies (positive id) go back into the pick
								// list. The catalogue entry is found by description, and the sort
								// puts it in alphabetical place, so inserting it at the front does
								// not decide its final position.
								if (allergy.AllergyId > 0)
								{
									// This is to return the allergy back into the available list
									Allergy newNonDrug = _patientDetails.AllergyByName(allergy.Description);
									if (newNonDrug != null)
									{
										_allergies.Insert(0, newNonDrug);
										_allergies.Sort(_sortAllergiesComparer);
									}
								}
								_allergiesAdapter.NotifyDataSetChanged();
                                    
							});

				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "On medication allergy removed from list failed");
			}
		}

		/// <summary>
		/// Binds all three lists and then the social history rows. It runs only after a successful
		/// load in GetMedicalInfo.
		/// </summary>
		void SetupFields()
		{
			LoadCurrentMedications();
			LoadCurrentMedicationAllergies();
			LoadCurrentMedicalConditions();


			SetupSocialHistoryQuestions();

		}
        
		/// <summary>
		/// Follows the same first-call and later-call pattern as the other loaders, over
		/// PatientMedicalConditions. Only a long-press handler is attached, so conditions can be
		/// removed but not edited.
		/// </summary>
		void LoadCurrentMedicalConditions()
		{
			try
			{
				if ((_patientDetails != null) &&
					(_patientDetails.PatientMedicalConditions != null))
				{
					if (_medicalConditionsAdapter == null)
					{
						_decoratorMedicalConditions = new DividerItemDecoration(_rvMedicalConditions.Context, DividerItemDecoration.Vertical);
						_decoratorMedicalConditions.SetDrawable(GetDrawable(Resource.Drawable.list_card_divider));

						_medicalConditionsAdapter = new MedicalConditionRecyclerViewAdapter (this, _patientDetails.PatientMedicalConditions);
						_rvMedicalConditions.SetAdapter(_medicalConditionsAdapter);
						_rvMedicalConditions.SetLayoutManager(new LinearLayoutManager(this) { Orientation = LinearLayoutManager.Vertical });
						_rvMedicalConditions.AddItemDecoration(_decoratorMedicalConditions);

						_medicalConditionsAdapter.ItemLongClick += OnMedicalConditionRemoved;
					}
					else
					{
						_rvMedicalConditions.SetAdapter(_medicalConditionsAdapter);
						_rvMedicalConditions.SetLayoutManager(new LinearLayoutManager(this) { Orientation = LinearLayoutManager.Vertical });
						_rvMedicalConditions.AddItemDecoration(_decoratorMedicalConditions);
						_medicalConditionsAdapter.SetItems(_patientDetails.PatientMedicalConditions);
						_medicalConditionsAdapter.NotifyDataSetChanged();
                    }
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "MedicalInfoActivity::LoadCurrentMedicalConditions - failed");
			}

		}

		// Remove list item
		void OnMedicalConditionRemoved(object sender, MedicalCondition medicalCondition)
		{
			try
			{
				if ((_patientDetails != null) &&
					(_patientDetails.PatientMedicalConditions != null)
					&& (medicalCondition != null))
				{
					MessageAlert.ShowAlertYesNo(this, GetString(Resource.String.AlertTitleConfirmation), GetString(Resource.String.AlertRemoveMedicalItemConfirmationMessage),
							() =>
							{
								_changesPending = true;
								_patientDetails.PatientMedicalConditions.Remove(medicalCondition);

								// User-typed conditions carry id -1, so only catalogue conditions
								// are looked up by description and sorted back into the pick list.
								if (medicalCondition.MedicalConditionId > 0)
								{
									// This is to return the condition back into the available list
									MedicalCondition newMedicalCondition = _patientDetails.MedicalConditionByName(medicalCondition.Description);
									if (newMedicalCondition != null)
									{
										_medicalConditions.Insert(0, newMedicalCondition);
										_medicalConditions.Sort(_sortMedicalConditionsComparer);
									}
								}
								_medicalConditionsAdapter.NotifyDataSetChanged();
							});
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "MedicalInfoActivity::OnMedicalConditionRemoved - failed");
			}
		}

		/// <summary>
		/// Asks for free text and passes it to OnOtherAdded only when OK is pressed. OK starts
		/// disabled and is enabled only while the field is not empty, so the callback never
		/// receives an empty string.
		/// </summary>
		void AddOtherMedicalCondition(string title, Action<string> OnOtherAdded)
		{
			try
			{
				var builder = new AlertDialog.Builder(new ContextThemeWrapper(this, Resource.Style.AlertDialogTheme));
				var input = new EditText(this);
				builder.SetTitle(title);
				builder.SetView(input);
				var imm = (global::Android.Views.InputMethods.InputMethodManager)this.GetSystemService(global::Android.Content.Context.InputMethodService);

				builder.SetPositiveButton(GetString(Resource.String.TextOK), (sender, e) => {
					imm.HideSoftInputFromWindow(input.WindowToken, 0);
					OnOtherAdded?.Invoke(input.Text);
				});


				builder.SetNegativeButton(GetString(Resource.String.TextCancel), (sender, e) => {
					imm.HideSoftInputFromWindow(input.WindowToken, 0);
				});

				var dlg = builder.Create();
				// The dialog's buttons are read only after Show, because AlertDialog creates its
				// buttons when it is shown.
				dlg.Show();
				dlg.Window.Attributes.HorizontalMargin = 20.0f;
				dlg.GetButton((int)DialogButtonType.Positive).Enabled = false;
				input.TextChanged += (sender, e) =>
				{
					if (input.Text.Length > 0)
					{
						dlg.GetButton((int)DialogButtonType.Positive).Enabled = true;
					}
					else
					{
						dlg.GetButton((int)DialogButtonType.Positive).Enabled = false;
					}
				};

				// Forces the soft keyboard open for the text field. Both buttons hide it again on
				// the way out.
				imm.ToggleSoftInput(global::Android.Views.InputMethods.ShowFlags.Forced, 0);
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Add other item failed");
			}
		}


		/// <summary>
		/// Stops at the first unanswered question and shows a single alert. An empty question list
		/// passes.
		/// </summary>
		bool ValidateSocialHistory()
		{
			bool validated = true;

			foreach (SocialHistoryQuestion question in _patientDetails.SocialHistory)
			{
				if (SocialHistoryQuestion.SocialHistoryUnselected.Equals(question.KVP.Value))
				{
					validated = false;
					break;
				}
			}

			if (!validated)
			{
				MessageAlert.ShowAlertOk(this, Localize.AlertTitleMissingSocialHistory.t(this), Localize.TextAnswerSocialHistory.t(this));
			}

			return validated;
		}

		void SetupSocialHistoryQuestions()
		{
			// Nothing is built when no details or no questions were loaded.
			if ((_patientDetails == null) ||
				(_patientDetails.SocialHistory == null))
				return;


			_llSocialHistory = base.FindViewById<LinearLayout>(Resource.Id.llQuestions);
			// The container is cleared first so that calling this again rebuilds the rows instead
			// of adding duplicates.
			_llSocialHistory.RemoveAllViews();

			foreach (SocialHistoryQuestion question in _patientDetails.SocialHistory)
			{
				View view = this.LayoutInflater.Inflate(Resource.Layout.MedicalInfo_SocialHistoryRow, null, false);
				_llSocialHistory.AddView(view);


				var textViewQuestion = view.FindViewById<TextView>(Resource.Id.txtQuestion);

                // The question key is used as a string resource name. Children get the variant
                // with "Minor" added to the key, for example "SomeKey" becomes "SomeKeyMinor".
                string text = question.KVP.Key;
				if (_isChild)
					text += "Minor";
                
				textViewQuestion.Text = UIHelper.GetStringResourceByName(this, text);

				var radioButtonYes = view.FindViewById<RadioButton>(Resource.Id.rbYes);
				var radioButtonNo = view.FindViewById<RadioButton>(Resource.Id.rbNo);

				// An unselected answer leaves both buttons unchecked, and ValidateSocialHistory
				// then blocks saving until one is chosen.
				if (question.KVP.Value.Equals(SocialHistoryQuestion.SocialHistoryPositive))
				{
					radioButtonYes.Checked = true;
				}
				else if (question.KVP.Value.Equals(SocialHistoryQuestion.SocialHistoryNegative))
				{
					radioButtonNo.Checked = true;
				}

				radioButtonYes.SetOnClickListener(this);
				// The question key is stored as the tag so that OnClick can find the question this
				// button belongs to.
				radioButtonYes.Tag = question.KVP.Key;
				radioButtonNo.SetOnClickListener(this);
				radioButtonNo.Tag = question.KVP.Key;

			}

		}

		/// <summary>
		/// Handles only the social history radio buttons. The question is found by the key stored
		/// in the button's tag.
		/// </summary>
		public void OnClick(View v)
		{
			var radioButton = v as RadioButton;
			if (radioButton != null)
			{
				string key = (string)radioButton.Tag;

				var question = _patientDetails.SocialHistory.Find(x => x.KVP.Key.Equals(key));
				question.HasChanged = true;

				// KeyValuePair is immutable, so the answer is changed by replacing the whole pair
				// under the same key.
				if (radioButton.Id == Resource.Id.rbYes)
					question.KVP = new KeyValuePair<string, string>(question.KVP.Key, SocialHistoryQuestion.SocialHistoryPositive);
				else
					question.KVP = new KeyValuePair<string, string>(question.KVP.Key, SocialHistoryQuestion.SocialHistoryNegative);

				_changesPending = true;
			}
		}

		public override void OnBackPressed()
		{
			GoBackRequested();
		}

		/// <summary>
		/// With unsaved changes, OK saves and closes only when the save succeeds, and Cancel closes
		/// without saving. With no changes, the screen closes at once.
		/// </summary>
		protected override void GoBackRequested()
		{
			try
			{
				if (_changesPending)
				{
					string title = GetString(Resource.String.AlertTitleUnsaved);
					string save = GetString(Resource.String.TextOK);
					string cancel = GetString(Resource.String.TextCancel);

					var alert = new Alert(this, title);
					alert.SetPositiveButton(save, OnSaveBeforeExitConfirmed);
					alert.SetNegativeButton(cancel, OnSaveBeforeExitCanceled);
					alert.Show();
				}
				else 
				{
					this.Finish();
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Go back request failed");
			}
		}

		void OnSaveBeforeExitConfirmed()
		{
			try
			{
				// The continuation reads task.Result, which is false when validation or the save
				// fails, and in that case the screen stays open.
				SaveChanges().ContinueWith ((task) => 
				{
					if (task.Result)
					{
						this.Finish();
					}
				});
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Save before exit confirmed falied");
			}
		}

		void OnSaveBeforeExitCanceled()
		{
			this.Finish();
		}

		async Task OnActionButtonClicked()
		{
			try
			{
				// In wizard mode the flow moves on to the PCP step only after a successful save.
				// Outside wizard mode it just saves and stays on this screen.
				if (_wizardMode)
				{
					if (await SaveChanges())
					{
						DisplayPcp();
					}
				}
				else
				{
					await SaveChanges();
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "On action button click failed");
			}
		}

		/// <summary>
		/// With the update-profile flag set, the next step is the mandatory PCP screen, then the
		/// insurance screen if the subscriber id is missing, or else an immediate Ok return to the
		/// caller. Without the flag, the PCP screen is started normally and this screen stays
		/// underneath it.
		/// </summary>
		void DisplayPcp()
		{
			try
			{
				Intent intentPcp = new Intent(this, typeof(PcpChangeActivity));
				intentPcp.PutExtra(ApplicationSession.EXTRA_UPDATE_MEDICAL_PROFILE_FROM_EVISIT_PATIENT_WIZARD, _checkUpdateMedicalProfile);
				intentPcp.PutExtra(ApplicationSession.EXTRA_PATIENT_ID_ENCRYPTED, _patientIdEncrypted);

				intentPcp.PutExtra(ApplicationSession.EXTRA_SETUP_WIZARD, _wizardMode);
				intentPcp.PutExtra(ApplicationSession.EXTRA_IS_CHILD, _isChild);

				if (_checkUpdateMedicalProfile)
				{
					// If the MandatoryPrimaryPhysicianCapture feature is on, display PCP
					if (User.Instance._loginSettings.MandatoryPrimaryPhysicianCapture)
					{
						this.StartActivityForResult(intentPcp, REQUEST_CODE_PCP);
					}
					// Else if Insurance subscriberId missing, move on to Insurance
					else if (_selectedPatient != null && _selectedPatient.HasMissingRteSubscriberId)
					{
						DisplayInsurance();
					}
					// Else we done, return to the caller activity
					else
					{
						Intent data = new Intent();
						data.PutExtra (ApplicationSession.EXTRA_UPDATED_MEDICAL_INFO, true);
						SetResult (Result.Ok, data);

						this.Finish();
					}
				}
				else
				{
					this.StartActivity (intentPcp);
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "PCP activity failed");
			}
		}

		void DisplayInsurance()
		{
			try
			{
				Intent intentInsurance = new Intent(this, typeof(InsuranceActivity));
				intentInsurance.PutExtra(ApplicationSession.EXTRA_PATIENT_ID_ENCRYPTED, _patientIdEncrypted);
                intentInsurance.PutExtra(ApplicationSession.EXTRA_SETUP_WIZARD, _wizardMode);
                intentInsurance.PutExtra(ApplicationSession.EXTRA_UPDATE_MEDICAL_PROFILE_FROM_EVISIT_PATIENT_WIZARD, _checkUpdateMedicalProfile);
                this.StartActivityForResult(intentInsurance, REQUEST_CODE_RTE_INSURANCE_SUBSCRIBER_ID);
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Load insurance activity failed");
			}
		}


		async Task GetMedicalInfo()
		{
			try
			{
				string titleProgressBar = GetString(Resource.String.AlertTitleProgressBar);
				string messageProgressBar = GetString(Resource.String.AlertMessageLoadData);

				PatientDetailsResponse serviceResponse = null;
				// The progress view is disposed when the using block ends, so it closes once the
				// service call finishes or throws.
				using (new UIUtilities.ProgressView(this, titleProgressBar, messageProgressBar))
				{
					if (_patientDetails == null)
					{
						_patientDetails = new PatientDetails();
					}

					serviceResponse = await _patientDetails.Details (_patientIdEncrypted);

				}

				// A failed response shows the service messages and binds nothing. OnResume will
				// not retry, because _patientDetails is already set.
				if (serviceResponse.Successful)
				{
                    // Remove irrelevant social history
                    if(_isChild)
					{
						_patientDetails.SocialHistory.RemoveAll(p => p.KVP.Key.Equals(SocialHistoryQuestion.KEY_AlcoholUse));
						_patientDetails.SocialHistory.RemoveAll(p => p.KVP.Key.Equals(SocialHistoryQuestion.KEY_DrugUse));
						_patientDetails.SocialHistory.RemoveAll(p => p.KVP.Key.Equals(SocialHistoryQuestion.KEY_TobaccoUse));
					}
					else
					{
						_patientDetails.SocialHistory.RemoveAll(p => p.KVP.Key.Equals(SocialHistoryQuestion.KEY_IsChildReachingMilestones));
					}

					// Copy objects into new lists
					_allergies.AddRange(_patientDetails.Allergies.Except(_patientDetails.PatientAllergies, new AllergyIdComparer()));
					_medicalConditions.AddRange(_patientDetails.MedicalConditions.Except(_patientDetails.PatientMedicalConditions, new MedicalConditionIdComparer()));

					_medicalConditions.Sort(_sortMedicalConditionsComparer);

					_socialHistoryQuestions.AddRange(_patientDetails.SocialHistory);

					SetupFields();


				}
				else
				{
					MessageAlert.ShowAlertOKForErrorCode(this, Resource.String.AlertTitleError, serviceResponse.Messages);
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Load medical info failed");
			}
		}

		async Task<bool> SaveChanges()
		{
			try
			{
				// From here until a successful response, the screen counts as having unsaved
				// changes.
				_changesPending = true;
				bool result = true;

				// Validate Social History has all questions answered
				bool fieldsValidated = ValidateSocialHistory();
				if (fieldsValidated)
				{
					User user = User.Instance;

					string titleProgressBar = this.Resources.GetString(Resource.String.AlertTitleProgressBar);
					string messageProgressBar = this.Resources.GetString(Resource.String.AlertMessageSavingData);

					ServiceResponse response = null;
					using (new UIUtilities.ProgressView(this, titleProgressBar, messageProgressBar))
					{
						// The three flags report whether each list has any entries, and the lists
						// are sent alongside them.
						response = await _patientDetails.Update(
						_patientIdEncrypted,
						(_patientDetails.PatientMedications.Count > 0),
						(_patientDetails.PatientAllergies.Count > 0),
						(_patientDetails.PatientMedicalConditions.Count > 0),
						_patientDetails.PatientMedications,
						_patientDetails.PatientAllergies,
						_patientDetails.PatientMedicalConditions,
						_patientDetails.SocialHistory);

					}

					if (!response.Successful)
					{
						MessageAlert.ShowAlertOKForErrorCode(this, Resource.String.AlertTitleError, response.Messages);
					}
					else
					{
						_changesPending = false;

						// Update User.Instance
						if ((user.UserPatient != null) && _isDependent == false)
						{
							user.UserPatient.HasPatientAllergies = true;
							user.UserPatient.HasPatientMedicalConditions = true;
							user.UserPatient.HasPatientMedications = true;

							// At the end of the wizard profile-update flow, the profile update
							// time is recorded and Ok is set as the result for the caller.
							if (_wizardMode && _checkUpdateMedicalProfile)
							{
								await PatientDetails.LastProfileUpdate(_patientIdEncrypted);
								SetResult(Result.Ok);
							}
						}
					}

					return response.Successful;
				}
				else
				{
					result = false;
				}

				return result;
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex, "Save changes failed");
				return false;
			}
		}

		/// <summary>
		/// Sorts by description, case-insensitive in the current culture, with nulls last. For
		/// example, "aspirin" comes before "Penicillin". Any exception makes the pair compare as
		/// equal.
		/// </summary>
		class SortAllergies : IComparer<Allergy>
		{
			public int Compare(Allergy left, Allergy right)
			{
				try
				{
					if (left == null)
					{
						if (right == null)
						{
							return 0;
						}
						else
						{
							return 1;
						}
					}

					if (right == null)
					{
						return -1;
					}
					return string.Compare(left.Description, right.Description, StringComparison.CurrentCultureIgnoreCase);
				}
				catch (Exception ex)
				{
					Logger.Instance.Error(ex, "Compare allergies failed");
					return 0;
				}
			}
		}

		/// <summary>
		/// Uses the same ordering rules as SortAllergies, applied to medical condition
		/// descriptions.
		/// </summary>
		class SortMedicalConditions : IComparer<MedicalCondition>
		{
			public int Compare(MedicalCondition left, MedicalCondition right)
			{
				try
				{
					if (left == null)
					{
						if (right == null)
						{
							return 0;
						}
						else
						{
							return 1;
						}
					}

					if (right == null)
					{
						return -1;
					}
					return string.Compare(left.Description, right.Description, StringComparison.CurrentCultureIgnoreCase);
				}
				catch (Exception ex)
				{
					Logger.Instance.Error(ex, "SortMedicalConditions::Compare - Compare medical conditions failed");
					return 0;
				}
			}
		}

		/// <summary>
		/// Used by Except in GetMedicalInfo, so two allergies are the same when their AllergyId
		/// matches. The hash is taken from the same id to stay consistent with Equals.
		/// </summary>
		class AllergyIdComparer : IEqualityComparer<Allergy>
		{
			public bool Equals(Allergy x, Allergy y)
			{
				if (x == null && y == null)
				{
					return true;
				}

				if (x == null || y == null)
					return false;

				return x.AllergyId == y.AllergyId;
			}

			public int GetHashCode(Allergy obj)
			{
				return obj.AllergyId.GetHashCode();
			}
		}

		/// <summary>
		/// Used by Except in GetMedicalInfo, so two conditions are the same when their
		/// MedicalConditionId matches. The hash is taken from the same id to stay consistent with
		/// Equals.
		/// </summary>
		class MedicalConditionIdComparer : IEqualityComparer<MedicalCondition>
		{
			public bool Equals(MedicalCondition x, MedicalCondition y)
			{
				if (x == null && y == null)
				{
					return true;
				}

				if (x == null || y == null)
					return false;

				return x.MedicalConditionId == y.MedicalConditionId;
			}

			public int GetHashCode(MedicalCondition obj)
			{
				return obj.MedicalConditionId.GetHashCode();
			}
		}
	}
}
