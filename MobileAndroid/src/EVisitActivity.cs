/*
 * Runs a five-step visit request in one activity, swapping step fragments in a shared body
 * container. OnCreate reads the visit from the launching intent, adds the header, orders the step
 * fragments by Number and shows the first. Moving forward hides the current fragment and pushes it
 * on a stack, and moving back pops that stack. Each step change raises OnStepNumberChanged, whose
 * handler records the step in the shared step manager and calls ShowFragment again until the
 * requested step is current. Finishing the last step registers the visit and opens the waiting
 * room.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Mobile.Android.Manager;
using Mobile.Android.UIUtilities;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.DOL.Common;
using Mobile.SAL.Common.DataTransferObjects.Request;
using Mobile.Util.Common;
using Mobile.Util.Common.Analytics;
using Mobile.Util.Common.Localization;
using Mobile.Util.Common.Logging;
using Newtonsoft.Json;
using Activity = Android.App.Activity;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;
using Mobile.Android;

namespace Mobile.Android
{
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EVisitActivity : BaseActivity, IFragmentFriendlyActivity
    {
        /// <summary>
        /// Deserialized from the launching intent in OnCreate; used for the cancel dialog text and
        /// handed on when the last step completes.
        /// </summary>
        public Visit _visit;


        public EVisitHeaderFragment Header;

        /// <summary>
        /// Step fragment now shown in the body; null until the first one is shown, and ShowFragment
        /// treats null as step 1.
        /// </summary>
        private EVisitBaseFragment currentFragment;
        /// <summary>
        /// Fragments the user moved forward from, most recent on top; back navigation pops from
        /// here until the requested step number is reached.
        /// </summary>
        private Stack<EVisitBaseFragment> fragmentStack;

        /// <summary>
        /// Deferred ordering of the same five fragment instances by Number; each query re-sorts
        /// that list, so lookups return the instances that may already be added to the body.
        /// </summary>
        private IOrderedEnumerable<IHierarchicalElement> fragmentsInOrder;

        /// <summary>
        /// Raised by ShowFragment, SetFragmentComplete and header taps; the activity subscribes in
        /// OnCreate, and the header fragment subscribes to redraw its buttons.
        /// </summary>
        public event StepChanged OnStepNumberChanged;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                SetContentView(Android.Resource.Layout.EVisitHome);

                var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                SetSupportActionBar(toolbar);

                var frameLayout = FindViewById(Resource.Id.fragment_body);
                fragmentStack = new Stack<EVisitBaseFragment>();

                if (frameLayout != null)
                {
                    // Read before the recreation check, so _visit is set even when the fragment
                    // manager restores the steps.
                    _visit = JsonConvert.DeserializeObject<Visit>(Intent.GetStringExtra(ApplicationSession.EXTRA_PATIENT_VISIT));

                    // On recreation the fragment manager restores the fragments itself, so nothing
                    // below runs and Header and the step list stay unset.
                    if (bundle != null)
                        return;

                    // The header goes into its own container, separate from the fragment_body
                    // container the steps share.
                    Header = new EVisitHeaderFragment();
                    var transactionHeader = SupportFragmentManager.BeginTransaction();
                    transactionHeader.Add(Resource.Id.fragment_page_information, Header);
                    transactionHeader.Commit();

                    // Step order comes from the OrderBy on Number below, not from the position in
                    // this list.
                    var fragments = new List<global::Android.Support.V4.App.Fragment>()
                    {
                        new EVisitReviewFragment(),
                        new EVisitPaymentFragment(),
                        new EVisitPharmacyFragment(),
                        new EVisitMedicalFragment(),
                        new EVisitPatientFragment(),
                    };

                    // The handler re-enters ShowFragment with the new number, and the recursion
                    // ends because ShowFragment returns without raising when the number equals the
                    // current step. For example, asking for step 4 on step 2 shows step 3 and
                    // raises 4; the handler then shows step 4 and raises 4 again, and the next
                    // call returns.
                    OnStepNumberChanged += (sender, args) =>
                    {
                        EVisitStepManager.Instance.SetCurrentStep(args.NewStepNumber);
                        ShowFragment(args.NewStepNumber);
                    };

                    fragmentsInOrder = fragments.Cast<IHierarchicalElement>().OrderBy(x => x.Number);

                    // Shows the lowest-numbered fragment; nothing is pushed on the stack because
                    // currentFragment is still null.
                    ShowNextFragment((EVisitBaseFragment)fragmentsInOrder.FirstOrDefault());

					GoogleAnalyticsManager.Instance.Track_App_Event(GoogleAnalyticsManager.EventCategories.VISIT_REQUEST.ToString(), GoogleAnalyticsManager.Events.BEGIN.ToString());
				}
            }
            catch (Exception e)
            {
                // Any failure during setup closes the activity and opens the error page.
                Logger.Instance.Error(e, "EVisitActivity OnCreate failed.");
                Finish();
                StartActivity(typeof(ErrorPageActivity));
            }
        }


        /// <summary>
        /// Forwards permission results only to the visible step; base is not called, and results
        /// are dropped when no step is shown.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (currentFragment != null)
                currentFragment.RequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Adds a fragment to the body container at most once, tracked by its Added flag, then
        /// shows it, so returning to a step only shows it again. If Add throws, the current
        /// fragment is hidden and the fragment is still shown.
        /// </summary>
        private void AddFragmentToBody(FragmentTransaction trans, EVisitBaseFragment fragment)
        {
            IHierarchicalElement element = fragment;
            try
            {
                if (!element.Added)
                {
                    trans.Add(Resource.Id.fragment_body, fragment);
                    element.Added = true;
                }
            }
            catch
            {
                if (currentFragment != null)
                    trans.Hide(currentFragment);
            }

            trans.Show(fragment);
        }

        /// <summary>
        /// The title depends on whether the visit is scheduled; only Yes leads to
        /// CancelVisitConfirmed, and No has no action.
        /// </summary>
        private void ConfirmEvisitCancel()
        {
            var title = _visit.IsScheduledVisit ? Localize.AlertTitleLeaveScheduledVisit.t(this) : Localize.AlertTitleCancelOnDemandVisit.t(this);
            var positive = Localize.ButtonYes.t(this);
            var negative = Localize.ButtonNo.t(this);

            var alert = new Alert(this, title, _visit.CancelDialogDescription);
            alert.SetPositiveButton(positive, CancelVisitConfirmed);
            alert.SetNegativeButton(negative, null);
            alert.Show();
        }

        private void CancelVisitConfirmed()
        {
            try
            {
                GoogleAnalyticsManager.Instance.Track_App_Event(GoogleAnalyticsManager.EventCategories.VISIT_REQUEST.ToString(), GoogleAnalyticsManager.Events.CANCEL.ToString(), currentFragment?.FragmentName);
                UIHelper.HideSoftKeyboard(this);
                // The Canceled result tells the caller the visit was abandoned before this
                // activity closes.
                SetResult(Result.Canceled);
                Finish();
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Cancel eVisit failed");
            }
        }

        /// <summary>
        /// Hides the old fragment and shows the new one in one transaction, then pushes the old one
        /// only after the commit, so the stack holds the step being left.
        /// </summary>
        private void ShowNextFragment(EVisitBaseFragment fragment)
        {
            var trans = SupportFragmentManager.BeginTransaction();
            if (currentFragment != null)
                trans.Hide(currentFragment);
            AddFragmentToBody(trans, fragment);
            trans.Commit();
            if (currentFragment != null)
                fragmentStack.Push(currentFragment);

            currentFragment = fragment;
        }

        /// <summary>
        /// Pops one fragment and makes it current, but shows it only if its Number equals
        /// numberToShow. The return value tells ShowFragment's loop whether to pop again, so
        /// skipped fragments become current briefly but stay hidden.
        /// </summary>
        private bool PopAndShowPreviousFragment(int numberToShow)
        {
            var previousFragment = fragmentStack.Pop();
            var trans = SupportFragmentManager.BeginTransaction();
            if (currentFragment != null)
                trans.Hide(currentFragment);
            var returnValue = numberToShow == ((IHierarchicalElement)previousFragment).Number;
            if (numberToShow == ((IHierarchicalElement)previousFragment).Number)
                trans.Show(previousFragment);
            trans.Commit();
            currentFragment = previousFragment;
            return returnValue;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.evisit_toolbar_menu, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.cancel_visit_button:
                    ConfirmEvisitCancel();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Back never closes the activity directly; it steps back one fragment, and on step 1 it
        /// ends in the cancel confirmation.
        /// </summary>
        public override void OnBackPressed()
        {
            ShowPreviousFragment();
        }

        /// <summary>
        /// With no current fragment it asks for step 1, which ShowFragment treats as no change.
        /// </summary>
        public void ShowPreviousFragment()
        {
            ShowFragment(currentFragment == null ? 1 : ((IHierarchicalElement)currentFragment).Number - 1);
        }

        /// <summary>
        /// Compares the requested number with the current step: lower pops back through the stack,
        /// higher moves forward exactly one step, and equal returns without raising the event.
        /// Going lower from step 1 opens the cancel dialog instead.
        /// </summary>
        public void ShowFragment(int fragmentNumber)
        {
            int currentFragmentNumber = currentFragment == null ? 1 : ((IHierarchicalElement)currentFragment).Number;

            if (fragmentNumber < currentFragmentNumber)
            {
                if (currentFragment == null || currentFragmentNumber == 1)
                {
                    ConfirmEvisitCancel();
                    return;
                }
                else
                    while (!PopAndShowPreviousFragment(fragmentNumber)) { }
            }
            else if (fragmentNumber > currentFragmentNumber)
            {
                // Only the step after the current one is shown, even when fragmentNumber is
                // further ahead; the event raised below re-enters through the handler to keep
                // moving forward.
                ShowNextFragment((EVisitBaseFragment)fragmentsInOrder.FirstOrDefault(x => x.Number == currentFragmentNumber + 1));
            }
            else
            {
                return;
            }

            // Raised with the requested number, not the shown one, so the handler keeps calling
            // ShowFragment until both match; the sender is the now current fragment, which the
            // header checks for.
            OnStepNumberChanged(currentFragment, new StepChangedEventArgs(fragmentNumber));
        }

        /// <summary>
        /// Lets the header raise the activity's event; the handler then calls ShowFragment with the
        /// tapped step.
        /// </summary>
        public void SetStepNumberChanged(object sender, StepChangedEventArgs e)
        {
            OnStepNumberChanged(sender, e);
        }

        /// <summary>
        /// Below the last step (Number less than the fragment count of 5), it shows the next
        /// fragment and raises the event with that number, which the handler turns into a no-op
        /// ShowFragment. From the last step it records the visit as active, closes the activity and
        /// opens the waiting room with the visit.
        /// </summary>
        public void SetFragmentComplete(EVisitBaseFragment fragment)
        {
            var currentFragmentNumber = ((IHierarchicalElement)fragment).Number;

            if (currentFragmentNumber < fragmentsInOrder.Count())
            {
                ShowNextFragment((EVisitBaseFragment)fragmentsInOrder.FirstOrDefault(x => x.Number == currentFragmentNumber + 1));
                OnStepNumberChanged(fragment, new StepChangedEventArgs(((IHierarchicalElement)currentFragment).Number));
            }
            else
            {
                User.Instance.AddActiveVisit(_visit.PatientVisit);
                Finish();
                UIHelper.LaunchWaitingRoomActivity(this, _visit, false);
            }
        }
    }
}
