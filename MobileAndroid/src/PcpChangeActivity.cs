/*
 * Lets the user choose a primary care physician, either typed in by hand or found through a lookup
 * service search, and returns it to the caller as JSON under ApplicationSession.EXTRA_SELECTED_PCP
 * with Result.Ok. Any PCP passed in under that same extra decides the starting mode and fills the
 * manual form. Login settings decide whether the manual view, the search view or a radio group
 * switching between them is shown. Search text restarts a debounce timer whose Elapsed handler
 * runs the lookup on the UI thread; tapping a result returns it. Saving validates the manual form
 * and confirms a missing fax number first. Also holds StringListWithDefaultAdapter, the state
 * spinner's adapter, which puts a placeholder at position 0.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using System;
using System.Collections.Generic;
using Android.Support.Design.Widget;
using System.Linq;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.Util.Common;
using Mobile.Util.Common.Logging;
using Mobile.BLL.Common.Validation;
using Mobile.BLL.Common.Validation.Validators;
using Mobile.Android.UIUtilities;
using Mobile.DOL.Common;
using Mobile.Android.HelperUtilities;
using Mobile.Android.Adapters;
using Mobile.SAL.Common.ServiceAccess;
using Mobile.SAL.Common.DataTransferObjects.Response;
using System.Threading.Tasks;
using System.Threading;
using Newtonsoft.Json;
using Mobile.Util.Common.Localization;

namespace Mobile.Android
{
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PcpChangeActivity : BaseActivity
    {
        /// <summary>
        /// Child indexes of the ViewSwitcher; the first child in the layout is the manual form and
        /// the second the search view.
        /// </summary>
        private const int MANUAL_VIEW = 0;
        private const int SEARCH_VIEW = 1;
        /// <summary>
        /// Milliseconds the user must stop typing before a search runs.
        /// </summary>
        private const int SEARCH_DEBOUNCE_TIMER = 500;
        /// <summary>
        /// Shorter text hides the results and shows the search instructions again.
        /// </summary>
        private const int MINIMUM_SEARCH_CHARACTERS = 2;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the handler
        /// posts the search to the UI thread.
        /// </summary>
        private System.Timers.Timer _searchPcpTimer = new System.Timers.Timer(SEARCH_DEBOUNCE_TIMER);

        /// <summary>
        /// The PCP handed in by the caller, or null when the intent carries no such extra.
        /// </summary>
        private PrimaryCarePhysician _selectedPcp = null;

        #region Views
        private RadioGroup _rgPcpEntry;
        private ViewSwitcher _viewSwitcherPcp;

        //Manual
        private TextInputEditText _firstName;
        private TextInputEditText _lastName;
        private TextInputEditText _practice;
        private TextInputEditText _address1;
        private TextInputEditText _address2;
        private TextInputEditText _city;
        private Spinner _state;
        private TextInputEditText _zip;
        private TextInputEditText _phoneNumber;
        private TextInputEditText _faxNumber;

        //Search
        private EditText _searchPcp;
        private TextView _searchHelpOrNoResults;
        private ProgressBar _searchProgress;
        private RecyclerView _listPcp;
        private PcpRecyclerViewAdapter _adapter;

        #endregion

        /// <summary>
        /// StateList.States without its first entry; the adapter adds its own placeholder at
        /// position 0, so spinner position n shows _states[n-1], which is StateList.States[n].
        /// </summary>
        List<string> _states;

        /// <summary>
        /// Latest successful results; replaced on each accepted reply and handed to the adapter by
        /// LoadSearchResults.
        /// </summary>
        List<PrimaryCarePhysician> _searchResults;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The extra is optional; when it is absent, _selectedPcp stays null and the Both
            // setting starts in search mode.
            var pcpJson = Intent.GetStringExtra(ApplicationSession.EXTRA_SELECTED_PCP);
            _selectedPcp = pcpJson != null ? JsonConvert.DeserializeObject<PrimaryCarePhysician>(pcpJson) : null;

            SetContentView(Resource.Layout.activity_pcp_change);

            var _toolbar = FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

            SetSupportActionBar(_toolbar);
            SupportActionBar.SetDisplayShowHomeEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetTitle(Resource.String.str_pcp);

            _rgPcpEntry = FindViewById<RadioGroup>(Resource.Id.rgPcpEntry);
            _viewSwitcherPcp = FindViewById<ViewSwitcher>(Resource.Id.viewSwitcherPcp);

            _firstName = FindViewById<TextInputEditText>(Resource.Id.etFirstName);
            _lastName = FindViewById<TextInputEditText>(Resource.Id.etLastName);
            _practice = FindViewById<TextInputEditText>(Resource.Id.etPracticeName);
            _address1 = FindViewById<TextInputEditText>(Resource.Id.etAddress1);
            _address2 = FindViewById<TextInputEditText>(Resource.Id.etAddress2);
            _city = FindViewById<TextInputEditText>(Resource.Id.etCity);
            _state = FindViewById<Spinner>(Resource.Id.etState);
            _zip = FindViewById<TextInputEditText>(Resource.Id.etZip);
            _phoneNumber = FindViewById<TextInputEditText>(Resource.Id.etPhone);
            _phoneNumber.AddTextChangedListener(new PhoneNumberTextWatcher());

            _faxNumber = FindViewById<TextInputEditText>(Resource.Id.etFax);
            _faxNumber.AddTextChangedListener(new PhoneNumberTextWatcher());

            // The first entry is dropped here because the spinner adapter supplies the placeholder
            // row itself.
            _states = StateList.States.ToList();
            _states.RemoveAt(0);
            _state.Adapter = new StringListWithDefaultAdapter(this, _states, GetString(Resource.String.str_select_state));

            FindViewById<Button>(Resource.Id.btnSave).Click += OnSaveClicked;

            _searchPcp = FindViewById<EditText>(Resource.Id.etSearch);
            _searchPcp.TextChanged += OnSearchTextChanged;

            Button btnClear = FindViewById<Button>(Resource.Id.btnClear);
            btnClear.Click += OnClearClicked;

            _searchHelpOrNoResults = FindViewById<TextView>(Resource.Id.tvHelpSearch);
            // Instructions are shown until at least MINIMUM_SEARCH_CHARACTERS have been typed.
            _searchHelpOrNoResults.Text = Localize.TitlePcpSearchInstructions.t(this);

            _searchProgress = FindViewById<ProgressBar>(Resource.Id.pbSearch);
            _listPcp = FindViewById<RecyclerView>(Resource.Id.recycler_view);

            InitializeOptions();

            // Stopping first makes each pause fire only once. The search is posted to the UI
            // thread because the Elapsed handler runs on a pool thread. It reads the current text,
            // not the text from the keystroke that started the timer.
            _searchPcpTimer.Elapsed += (sender, e) =>
            {
                _searchPcpTimer.Stop();
                RunOnUiThread(async () =>
                {
                    await SearchPcp(_searchPcp.Text);
                });
            };
        }

        private void OnClearClicked(object sender, EventArgs e)
        {
            // Setting empty text raises OnSearchTextChanged, which stops the timer and brings back
            // the instructions.
            _searchPcp.Text = "";
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Stops a pending debounce so no search starts while paused; a search that is already
            // running is not cancelled.
            _searchPcpTimer.Stop();
        }

        /// <summary>
        /// Results may come back out of order, so a reply for a query that is no longer the
        /// field's text is dropped. A failed response or an exception only hides the spinner.
        /// </summary>
        private async Task SearchPcp(string searchText)
        {
            try
            {
                RunOnUiThread(() =>
                {
                    _searchProgress.Visibility = ViewStates.Visible;
                });
                // A new service instance is made for each search, using the current user's
                // credentials.
                var lookupService = new LookupService(User.Instance.UserName, User.Instance.Password);
                var serviceResponse = await lookupService.PcpSearch(searchText);
                RunOnUiThread(() =>
                {
                    _searchProgress.Visibility = ViewStates.Gone;
                });
                // On an unsuccessful response the previous results stay on screen.
                if (serviceResponse.Successful)
                {
                    RunOnUiThread(() =>
                    {
                        // For example, if the reply for "sm" arrives after the user has typed
                        // "smi", it is discarded here and the reply for "smi" fills the list.
                        if (searchText != _searchPcp.Text)
                            return;
                        _searchResults = serviceResponse.PcpList;
                        LoadSearchResults();
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to search pcp.");
                RunOnUiThread(() =>
                {
                    _searchProgress.Visibility = ViewStates.Gone;
                });
            }
        }

        private void LoadSearchResults()
        {
            // An empty result hides the list and shows the no-match message. The adapter and
            // divider are created on the first non-empty result and reused afterwards.
            if (_searchResults.Count >= 1)
            {
                _listPcp.Visibility = ViewStates.Visible;
                if (_adapter == null)
                {
                    _adapter = new PcpRecyclerViewAdapter(this, _searchResults);
                    _adapter.ItemClick += OnItemClicked;
                    DividerItemDecoration decoration = new DividerItemDecoration(_listPcp.Context, DividerItemDecoration.Vertical);
                    decoration.SetDrawable(GetDrawable(Resource.Drawable.bottom_separator_line_horizontal));
                    _listPcp.SetAdapter(_adapter);
                    _listPcp.SetLayoutManager(new LinearLayoutManager(this) { Orientation = LinearLayoutManager.Vertical });
                    _listPcp.AddItemDecoration(decoration);
                }
                else
                {
                    _adapter.SetItems(_searchResults);
                    _adapter.NotifyDataSetChanged();
                }
                _searchHelpOrNoResults.Visibility = ViewStates.Gone;
            }
            else
            {
                _listPcp.Visibility = ViewStates.Gone;
                _searchHelpOrNoResults.Text = Localize.TitlePcpSearchNoMatchingResults.t(this);
                _searchHelpOrNoResults.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Returns a searched PCP the same way ReturnManualPcp returns a typed one: serialized into
        /// the result intent, followed by Finish.
        /// </summary>
        private void OnItemClicked(object sender, PrimaryCarePhysician e)
        {
            var pcpJson = JsonConvert.SerializeObject(e);
            var returnIntent = new Intent();
            returnIntent.PutExtra(ApplicationSession.EXTRA_SELECTED_PCP, pcpJson);
            SetResult(Result.Ok, returnIntent);
            Finish();
        }

        private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            _searchPcpTimer.Stop();
            // Each change stops the timer, so only a pause after the last keystroke triggers a
            // search. For example, "a" leaves it stopped and shows the instructions, while "ab"
            // restarts it and the search runs 500 ms later.
            if (e.Text.Count() >= MINIMUM_SEARCH_CHARACTERS)
            {
                _searchPcpTimer.Start();
            }
            else
            {
                _listPcp.Visibility = ViewStates.Gone;
                _searchHelpOrNoResults.Text = Localize.TitlePcpSearchInstructions.t(this);
                _searchHelpOrNoResults.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Back or up closes the screen with Result.Canceled and no intent data.
        /// </summary>
        protected override void GoBackRequested()
        {
            try
            {
                SetResult(Result.Canceled);
                Finish();
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Cancel click failed");
            }
        }

        /// <summary>
        /// A missing fax number is not a validation error but asks for confirmation: Continue
        /// returns the PCP, and Close leaves the user on the form.
        /// </summary>
        private void OnSaveClicked(object sender, EventArgs e)
        {
            UIHelper.HideSoftKeyboard(this);

            var manualPcp = ValidateFields();
            if (manualPcp != null)
            {
                if (String.IsNullOrEmpty(manualPcp.FaxNumber))
                {
                    var alert = new Alert(this, Localize.AlertTitlePcpFaxNumberNotEntered.t(this), Localize.PcpFaxNumberNotEnteredMessage.t(this));
                    alert.SetPositiveButton(Localize.ButtonContinue.t(this), () => { ReturnManualPcp(manualPcp); });
                    alert.SetNegativeButton(Localize.ButtonClose.t(this), null);
                    alert.Show();
                }
                else
                {
                    ReturnManualPcp(manualPcp);
                }
            }
        }

        private void ReturnManualPcp(PrimaryCarePhysician manualPcp)
        {
            var pcpJson = JsonConvert.SerializeObject(manualPcp);
            var returnIntent = new Intent();
            returnIntent.PutExtra(ApplicationSession.EXTRA_SELECTED_PCP, pcpJson);
            SetResult(Result.Ok, returnIntent);
            Finish();
        }

        /// <summary>
        /// At least one of last name or practice name is required. Zip, phone and fax are validated
        /// only for format, and for each only the first error message is shown. Returns null when
        /// any check fails, otherwise a PCP built from the fields.
        /// </summary>
        private PrimaryCarePhysician ValidateFields()
        {
            bool valid = true;
            var codeManager = new CodeMessageManager();

            if (String.IsNullOrEmpty(_lastName.Text)
                && String.IsNullOrEmpty(_practice.Text))
            {
                SetFieldError(_lastName, Localize.ErrorPcpLastNamePracticeName.t(this), ref valid);
                SetFieldError(_practice, Localize.ErrorPcpLastNamePracticeName.t(this), ref valid);
            }

            // The false arguments make these fields optional and allow no international phone number.
            // Only the first error message of each result is displayed.
            var result = CommonFieldValidator.ValidatePostalCode(_zip.Text, false);
            if (result.HasErrors())
            {
                SetFieldError(_zip, codeManager.GetDisplayText(result.GetErrorMessages()[0].Message), ref valid);
            }

            result = CommonFieldValidator.ValidatePhoneNumber(_phoneNumber.Text, false, false);
            if (result.HasErrors())
            {
                SetFieldError(_phoneNumber, codeManager.GetDisplayText(result.GetErrorMessages()[0].Message), ref valid);
            }

            result = CommonFieldValidator.ValidateFaxNumber(_faxNumber.Text, false);
            if (result.HasErrors())
            {
                SetFieldError(_faxNumber, codeManager.GetDisplayText(result.GetErrorMessages()[0].Message), ref valid);
            }

            if (valid)
            {
                // Phone and fax are stored as returned by ParsePhoneNumber, not as typed in the
                // formatted fields.
                return new PrimaryCarePhysician()
                {
                    FirstName = _firstName.Text,
                    LastName = _lastName.Text,
                    PracticeName = _practice.Text,
                    Address1 = _address1.Text,
                    Address2 = _address2.Text,
                    City = _city.Text,
                    State = _state.SelectedItemPosition == 0 ? null : (Array.IndexOf(Mobile.BLL.Common.BusinessObjects.StateList.States,_state.SelectedItem.ToString()) >= 0) ? _state.SelectedItem.ToString() : null,
                    ZipCode = _zip.Text,
                    PhoneNumber = CommonFieldValidator.ParsePhoneNumber(_phoneNumber.Text),
                    FaxNumber = CommonFieldValidator.ParsePhoneNumber(_faxNumber.Text),
                };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// valid only ever changes from true to false, so only the first failing field asks for
        /// focus. An empty error clears the field's error instead.
        /// </summary>
        private void SetFieldError(EditText field, string error, ref bool valid)
        {
            if (!string.IsNullOrEmpty(error))
            {
                field.Error = error;
                if (valid)
                {
                    field.RequestFocus();
                }
                valid = false;
            }
            else
            {
                field.Error = null;
            }
        }

        #region Populate Options

        private void InitializeOptions()
        {
            // The handler is attached before SetPcpEntryType checks a button, so that first check
            // already switches the ViewSwitcher.
            _rgPcpEntry.CheckedChange += OnCheckedChangePcpEntry;

            // The radio group is shown only when the settings allow both modes; otherwise the mode
            // chosen in SetPcpEntryType is fixed.
            _rgPcpEntry.Visibility = (User.Instance._loginSettings.PrimaryPhysicianEntryType == IXROVELClinicalClientBasic.Common.PrimaryPhysicianEntryType.Both) ? ViewStates.Visible : ViewStates.Gone;

            SetPcpEntryType();
        }

        private void OnCheckedChangePcpEntry(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            // -1 means the group was cleared; the displayed view is left as it is.
            if (e.CheckedId != -1)
            {
                switch (e.CheckedId)
                {
                    case Resource.Id.rdPcpManual:
                        _viewSwitcherPcp.DisplayedChild = MANUAL_VIEW;
                        break;
                    case Resource.Id.rdPcpSearch:
                        _viewSwitcherPcp.DisplayedChild = SEARCH_VIEW;
                        break;
                }
            }
        }

        /// <summary>
        /// With Both, no incoming PCP or one uploaded from file starts in search mode, while a
        /// manually entered one reopens the prefilled manual form. Any other setting checks no
        /// button, so the ViewSwitcher keeps its default child.
        /// </summary>
        private void SetPcpEntryType()
        {
            switch (User.Instance._loginSettings.PrimaryPhysicianEntryType)
            {
                case IXROVELClinicalClientBasic.Common.PrimaryPhysicianEntryType.Manual:
                    _rgPcpEntry.Check(Resource.Id.rdPcpManual);
                    PopulateManualEntry();
                    break;

                case IXROVELClinicalClientBasic.Common.PrimaryPhysicianEntryType.Search:
                    _rgPcpEntry.Check(Resource.Id.rdPcpSearch);
                    break;

                case IXROVELClinicalClientBasic.Common.PrimaryPhysicianEntryType.Both:
                    if (_selectedPcp == null || _selectedPcp.IsUploadedFromFile)
                    {
                        _rgPcpEntry.Check(Resource.Id.rdPcpSearch);
                    }
                    else
                    {
                        _rgPcpEntry.Check(Resource.Id.rdPcpManual);
                        PopulateManualEntry();
                    }
                    break;

                default:
                    break;
            }
        }

        private void PopulateManualEntry()
        {
            // Only a manually entered PCP is copied into the form; one uploaded from file is not.
            if (_selectedPcp != null && !_selectedPcp.IsUploadedFromFile)
            {
                _firstName.Text = _selectedPcp.FirstName;
                _lastName.Text = _selectedPcp.LastName;
                _practice.Text = _selectedPcp.PracticeName;
                _address1.Text = _selectedPcp.Address1;
                _address2.Text = _selectedPcp.Address2;
                _city.Text = _selectedPcp.City;
                _zip.Text = _selectedPcp.ZipCode;
                _phoneNumber.Text = _selectedPcp.PhoneNumber;
                _faxNumber.Text = _selectedPcp.FaxNumber;
                if (!String.IsNullOrEmpty(_selectedPcp.State))
                {
                    // The index in StateList.States equals the spinner position, because the first
                    // entry was removed from _states and the placeholder takes position 0. A state
                    // not in the list leaves the placeholder selected.
                    var index = Array.IndexOf(StateList.States, _selectedPcp.State);
                    if (index >= 0)
                    {
                        _state.SetSelection(index);
                    }
                }
            }
        }

        #endregion


    }

    #region StringListWithDefaultAdapter

    /// <summary>
    /// Spinner adapter that puts a placeholder ahead of the given items: Count is items plus one,
    /// position 0 shows defaultItem, and position n shows items[n-1].
    /// </summary>
    public class StringListWithDefaultAdapter : BaseAdapter<string>
    {

        Activity _context;
        string _defaultItem;
        List<string> _items;

        public StringListWithDefaultAdapter(Activity context, List<string> items, string defaultItem)
        {
            _context = context;
            _defaultItem = defaultItem;
            _items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count => _items.Count + 1;

        public override string this[int position]
        {
            get
            {
                // Position 0, or a negative one, gives an empty string rather than the placeholder
                // text.
                return (position <= 0) ? "" : _items[position - 1];
            }
        }

        /// <summary>
        /// The placeholder gets its own plain TextView; real items use the platform spinner row
        /// layouts.
        /// </summary>
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            if (position == 0)
            {
                return initialSelection(true);
            }
            else
            {
                return getCustomView(position, convertView, parent, true);
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (position == 0)
            {
                return initialSelection(false);
            }
            else
            {
                return getCustomView(position, convertView, parent, false);
            }
        }

        View initialSelection(bool dropdown)
        {
            var view = new TextView(_context);
            view.Text = _defaultItem;
            view.SetPadding(16, 0, 0, 0);
            if (dropdown)
            {
                // In the open dropdown the placeholder row has zero height, so it cannot be
                // picked.
                view.SetHeight(0);
            }
            return view;
        }

        View getCustomView(int position, View convertView, ViewGroup parent, bool dropdown)
        {
            View view;
            // Any recycled view that is a TextView, including the placeholder built by
            // initialSelection, is replaced by a freshly inflated platform row.
            if (convertView == null || convertView as TextView != null)
            {
                view = LayoutInflater.From(_context).Inflate(dropdown ? global::Android.Resource.Layout.SimpleSpinnerDropDownItem : global::Android.Resource.Layout.SimpleSpinnerItem, parent, false);
            }
            else
            {
                view = convertView;
            }

            TextView text = view.FindViewById<TextView>(global::Android.Resource.Id.Text1);
            text.Text = _items[position - 1];
            // Real items are drawn at 20 dip.
            text.SetTextSize(ComplexUnitType.Dip, 20);
            return view;
        }
    }

    #endregion
}
