/*
 * Draws the step navigation bar of the visit activity and turns button taps into step changes. It
 * keeps its own step manager and updates it whenever the activity raises OnStepNumberChanged with
 * a step fragment as sender. It then redraws each step button from that step's status, and taps go
 * back to the activity through SetStepNumberChanged.
 */
using System.Linq;

using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Mobile.Android.Manager;

namespace Mobile.Android {
    public class EVisitHeaderFragment : Fragment, View.IOnClickListener {
        public View _headerView;
        /// <summary>
        /// Starts as the shared instance, but OnCreateView replaces it with a new manager on first
        /// creation, so the header then tracks steps apart from the manager the activity updates.
        /// </summary>
        private EVisitStepManager _stepManager = EVisitStepManager.Instance;

        public EVisitHeaderFragment() {}

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            _headerView = inflater.Inflate(Android.Resource.Layout.EVisitNavigation, container, false);

            if (savedInstanceState == null) {
                _stepManager = new Manager.EVisitStepManager();
            }

            SetupMenuDisplay();
            ((IFragmentFriendlyActivity)Activity).OnStepNumberChanged += (sender, args) =>
            {
                // Only events sent by a step fragment update the header. A tap raises the event
                // with this fragment as sender, and the activity's handler then raises it again
                // from the shown step, which redraws the bar.
                if (sender is IHierarchicalElement) {
                    _stepManager.SetCurrentStep(args.NewStepNumber);
                    SetupMenuDisplay();
                }
            };
            return _headerView;
        }

        public void SetupMenuDisplay() {
            
            foreach (var step in _stepManager.Steps) {
                var button = _headerView.FindViewById<Button>(step.ResourceId);

                // An unknown status stops the loop, leaving the remaining buttons unchanged.
                switch (step.Status) {
                    case EVisitStepStatus.InProgress:
                        button.Enabled = true;
                        button.Selected = false;
                        button.SetTextColor(Activity, Resource.Color.SteelBlue);
                        break;
                    case EVisitStepStatus.Complete:
                        button.Enabled = true;
                        button.Selected = true;
                        button.SetTextColor(Activity, Resource.Color.Magenta);
                        break;
                    case EVisitStepStatus.NotStarted:
                        button.Enabled = false;
                        button.Selected = false;
                        button.SetTextColor(Activity, Resource.Color.Gray);
                        break;
                    default:
                        return;
                }

                // The current step's caption goes into the activity's title, and its button is
                // enabled even when its status alone would disable it.
                if (step.IsCurrent) {
                    ((EVisitActivity)Activity).SupportActionBar.Title = GetString(Resource.String.AlertTitleLeaveVisist) + " - " + step.Caption;
                    button.Enabled = true;
                    button.RequestFocus();
                }

                // Only enabled buttons get this fragment as click listener.
                if (button.Enabled)
                    button.SetOnClickListener(this);
                else
                    button.Clickable = false;
            }
        }


        public void OnClick(View v) {
            // Maps the tapped button back to its step through ResourceId; a view matching no step
            // is ignored.
            var step = _stepManager.Steps.FirstOrDefault(x => x.ResourceId == v.Id);
            if (step != null)
                ((EVisitActivity)Activity).SetStepNumberChanged(this, new StepChangedEventArgs(step.Number));

        }

    }
}
