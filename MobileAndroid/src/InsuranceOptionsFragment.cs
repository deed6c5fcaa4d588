/*
 * Shows the patient insurances attached to a visit in a vertical list, lets the user pick one and
 * passes that pick to subscribers of two public events. OnCreateView inflates the layout, keeps
 * the list's parent from taking over touches, and then builds or reuses the adapter. The adapter
 * is kept in a field after the first view is created, so when the view is rebuilt only its items
 * are refreshed and its selection stays. A row click either raises OnPatientRetailListUpdated for
 * the add row or stores the row as the selection and raises OnInsuranceSelectedEvent. _visit has
 * to be set before the view is created, because the list contents and the default selection are
 * both read from it.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Support.V7.Widget;
using Android.Graphics.Drawables;
using Mobile.Android.Adapters;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.DOL.Common;
using Mobile.Util.Common.Logging;
using Mobile.Util.Common;

namespace Mobile.Android
{
    public class InsuranceOptionsFragment : Fragment
    {
        /// <summary>
        /// Has to be assigned before OnCreateView runs, since InitializeListAdapter and
        /// SelectDefaultInsuranceOption read PatientRetailInsurances and CurrentInsurance from it.
        /// </summary>
        public Visit _visit { get; set; }

        /// <summary>
        /// Null until the first OnCreateView, then kept for the fragment's life so the selected row
        /// survives view re-creation; UpdateInsurnaceList and ClearSelection depend on it existing.
        /// </summary>
        public InsuranceRecyclerViewAdapter _adapter;
        RecyclerView _rvInsurances;

        /// <summary>
        /// Built once, together with the adapter, and added again to each new RecyclerView.
        /// </summary>
        DividerItemDecoration _decoratorInsurance;        

        /// <summary>
        /// Raised with EventArgs.Empty when the row flagged IsAddRow is clicked; the fragment
        /// changes neither the list nor the selection in that case.
        /// </summary>
        public EventHandler OnPatientRetailListUpdated;

        /// <summary>
        /// Raised with the adapter's current selection when a row is clicked and when
        /// SelectDefaultInsuranceOption picks a default.
        /// </summary>
        public EventHandler<PatientRetailInsuranceInfo> OnInsuranceSelectedEvent;

        /// <summary>
        /// False both before the view, and with it the adapter, exists and while no row is
        /// selected.
        /// </summary>
        public bool InsuranceOptionValid
        {
            get
            {
                if (_adapter == null)
                {
                    return false;
                }
                return (_adapter.SelectedInsurance != null);
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Use this to return your custom view for this Fragment
            var view = inflater.Inflate(Resource.Layout.fragment_add_visit_insurances, container, false);

            _rvInsurances = view.FindViewById<RecyclerView>(Resource.Id.recyclerview_insurances);
            // While a finger is down on the list, the parent is asked not to intercept touches, so
            // a scrolling container around it does not take over the gesture; the Up action hands
            // interception back.
            _rvInsurances.Touch += (object sender, View.TouchEventArgs e) => {
                var action = e.Event.Action;
                switch (action)
                {
                    case MotionEventActions.Down:
                        _rvInsurances.Parent.RequestDisallowInterceptTouchEvent(true);
                        break;
                    case MotionEventActions.Up:
                        _rvInsurances.Parent.RequestDisallowInterceptTouchEvent(false);
                        break;
                }

                // After the parent flag is set, the event is passed on to the list's own touch
                // handling.
                _rvInsurances.OnTouchEvent(e.Event);
            };


            InitializeListAdapter(_rvInsurances);

            return view;
        }

        /// <summary>
        /// The parameter shares its name with the field and hides it inside this method;
        /// OnCreateView passes that same view.
        /// </summary>
        private void InitializeListAdapter(RecyclerView _rvInsurances)
        {            
            if (_adapter == null)
            {
                // First call: the divider and adapter are created, and ItemClick is subscribed
                // only here, so it is not subscribed twice when the view is rebuilt.
                _decoratorInsurance = new DividerItemDecoration(_rvInsurances.Context, DividerItemDecoration.Vertical);
                _decoratorInsurance.SetDrawable(Activity.GetDrawable(Resource.Drawable.bottom_separator_line_horizontal));
                _adapter = new InsuranceRecyclerViewAdapter(Activity, _visit.PatientRetailInsurances, true);
                _rvInsurances.SetAdapter(_adapter);
                _rvInsurances.SetLayoutManager(new LinearLayoutManager(Activity) { Orientation = LinearLayoutManager.Vertical });
                _rvInsurances.AddItemDecoration(_decoratorInsurance);
                _adapter.ItemClick += OnInsuranceRowSelected;
            }
            else
            {
                // Later calls attach the kept adapter, with its current selection, to the new
                // RecyclerView and reload its items from the visit.
                _rvInsurances.SetAdapter(_adapter);
                _rvInsurances.SetLayoutManager(new LinearLayoutManager(Activity) { Orientation = LinearLayoutManager.Vertical });
                _rvInsurances.AddItemDecoration(_decoratorInsurance);
                _adapter.SetItems(_visit.PatientRetailInsurances);
                _adapter.NotifyDataSetChanged();
            }

            // Default option:  if there's currently an insurance on the visit, select that,
            //                  else if there are fewer than four insurance rows and the first one is complete, then let's default that row as selected.            
            SelectDefaultInsuranceOption();
        }

        /// <summary>
        /// Does nothing when the visit has no insurance list; any exception is logged and not
        /// rethrown, so a failing subscriber cannot crash the click.
        /// </summary>
        private void OnInsuranceRowSelected(object sender, PatientRetailInsuranceInfo e)
        {
            try
            {
                if (_visit.PatientRetailInsurances != null)
                {
                    if (e.IsAddRow)
                    {
                        OnAddInsurance();
                    }
                    else
                    {
                        // The selection is stored and the rows redrawn before subscribers hear of
                        // it, so they read the new value.
                        _adapter.SelectedInsurance = e;
                        _adapter.NotifyDataSetChanged();
                        OnInsuranceSelected();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "InsurnaceOptionsFragment::OnInsuranceSelected - failed");
            }
        }

        /// <summary>
        /// With no subscribers nothing is raised; exceptions from subscribers are logged and
        /// swallowed.
        /// </summary>
        private void OnInsuranceSelected()
        {
            try
            {               
                if (OnInsuranceSelectedEvent != null)
                {
                    OnInsuranceSelectedEvent(this, _adapter.SelectedInsurance);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "InsurnaceOptionsFragment::OnAddInsurance - failed");
            }
        }

        /// <summary>
        /// Raises the add-row event only; any reload of the list is left to UpdateInsurnaceList.
        /// </summary>
        private void OnAddInsurance()
        {
            try
            {              
                if (OnPatientRetailListUpdated != null)
                {
                    OnPatientRetailListUpdated(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "InsurnaceOptionsFragment::OnAddInsurance - failed");
            }
        }

        /// <summary>
        /// Reloads rows from _visit after the host changes the list; needs OnCreateView to have run
        /// first, since _adapter is null until then.
        /// </summary>
        public void UpdateInsurnaceList()
        {
            _adapter.SetItems(_visit.PatientRetailInsurances);
            _adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Removes the highlight without raising OnInsuranceSelectedEvent.
        /// </summary>
        public void ClearSelection()
        {
            _adapter.SelectedInsurance = null;
            _adapter.NotifyDataSetChanged();
        }              

        /// <summary>
        /// An insurance already on the visit wins and ends the method. Otherwise, with three rows
        /// and a complete first row, row 0 is preselected; with four or more rows, or an incomplete
        /// first row, nothing is preselected.
        /// </summary>
        private void SelectDefaultInsuranceOption()
        {
            // If the visit already has an assigned insurance, we will default with that.            
            if (_visit.CurrentInsurance != null)
            {
                _adapter.SelectedInsurance = _visit.CurrentInsurance;
                OnInsuranceSelected();
                return;
            }

            if (_visit.PatientRetailInsurances != null)
            {
                // If there are fewer than four rows and the first row has all required information, default with selecting this row.        
                if (_visit.PatientRetailInsurances.Count < 4
                    && !_visit.PatientRetailInsurances[0].IsMissingRequiredInformation)
                {
                    _adapter.SelectedInsurance = _visit.PatientRetailInsurances[0];
                    _adapter.NotifyDataSetChanged();
                    OnInsuranceSelected();
                }
            }
        }
    }
}
