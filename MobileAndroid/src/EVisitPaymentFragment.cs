/*
 * Runs the payment step: an embedded insurance list and a list of the visit's saved cards share
 * the screen, and continuing needs a valid insurance choice or a tapped card. Insurance picks go
 * straight to Visit.CurrentInsurance. The list's add request opens InsuranceActivity for a result,
 * and the insurance that comes back is inserted into Visit.PatientRetailInsurances before the list
 * is refreshed. The chosen card is kept only in the adapter's SelectedIndex.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Mobile.Android.UIUtilities;
using Mobile.DOL.Common;
using Mobile.Util.Common.Logging;
using Newtonsoft.Json;

namespace Mobile.Android
{
    /// <summary>
    /// The payment step: the visit's insurances (InsuranceOptionsFragment; the one chosen becomes
    /// the visit's current insurance, the add row opens the insurance screen, whose new insurance
    /// joins the list) and the patient's saved cards, where a tap selects one. Continue needs one
    /// of them chosen.
    /// </summary>
    public class EVisitPaymentFragment : EVisitBaseFragment
    {
        /// <summary>
        /// Ties the insurance screen's result to this step; OnActivityResult acts only on this code
        /// with an Ok result.
        /// </summary>
        private const int REQUEST_CODE_ADD_INSURANCE = 1;

        /// <summary>
        /// Continue asks this list whether a valid insurance is chosen, and a newly added insurance
        /// reaches it through UpdateInsurnaceList.
        /// </summary>
        private InsuranceOptionsFragment _insuranceOptions;
        private PaymentOptionListAdapter _cardsAdapter;

        public override int Number
        {
            get { return (int)EVisitSteps.Payment; }
        }

        protected override void OnCreateStepContent(LayoutInflater inflater, ViewGroup content)
        {
            var view = inflater.Inflate(Resource.Layout.EVisitPaymentStep, content, true);

            // The list gets the step's Visit through its _visit field, and its selection and
            // add-row events come back to the two handlers below.
            _insuranceOptions = new InsuranceOptionsFragment { _visit = Visit };
            _insuranceOptions.OnInsuranceSelectedEvent += OnInsuranceSelected;
            _insuranceOptions.OnPatientRetailListUpdated += OnAddInsurance;
            var transaction = Activity.FragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.insuranceOptionsContainer, _insuranceOptions);
            // Commit schedules the add, so the insurance list is attached to
            // insuranceOptionsContainer when the fragment manager runs the transaction, not before
            // this method returns.
            transaction.Commit();

            _cardsAdapter = new PaymentOptionListAdapter(Activity, Visit.PaymentOptions, true);
            var cards = view.FindViewById<ListView>(Resource.Id.savedCardsList);
            cards.Adapter = _cardsAdapter;
            cards.ItemClick += OnCardSelected;
        }

        private void OnInsuranceSelected(object sender, PatientRetailInsuranceInfo insurance)
        {
            Visit.CurrentInsurance = insurance;
        }

        private void OnAddInsurance(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(Activity, typeof(InsuranceActivity));
                intent.PutExtra(ApplicationSession.EXTRA_PAYMENT_SCREEN_ADD_INSURANCE, true);
                StartActivityForResult(intent, REQUEST_CODE_ADD_INSURANCE);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Open insurance screen from payment step failed");
            }
        }

        /// <summary>
        /// The added insurance goes before the add row.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            try
            {
                if (requestCode == REQUEST_CODE_ADD_INSURANCE && resultCode == (int)Result.Ok)
                {
                    // The insurance comes back as JSON in the EXTRA_ADD_INSURANCE extra; any
                    // failure here goes to the catch and is only logged, and the list stays as it
                    // was.
                    var insurance = JsonConvert.DeserializeObject<PatientRetailInsuranceInfo>(data.GetStringExtra(ApplicationSession.EXTRA_ADD_INSURANCE));
                    // Count - 1 puts it just ahead of the last entry: [A, B, add row] becomes [A,
                    // B, new, add row], with the new insurance at index 2.
                    Visit.PatientRetailInsurances.Insert(Visit.PatientRetailInsurances.Count - 1, insurance);
                    _insuranceOptions.UpdateInsurnaceList();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Add insurance from payment step failed");
            }
        }

        protected override void OnContinueClicked(object sender, EventArgs e)
        {
            try
            {
                // Either one is enough: a valid insurance choice, or any tapped card, since
                // OnCardSelected sets SelectedIndex to a position of 0 or more.
                if (_insuranceOptions.InsuranceOptionValid || _cardsAdapter.SelectedIndex >= 0)
                {
                    base.OnContinueClicked(sender, e);
                }
                else
                {
                    MessageAlert.ShowAlertOk(Activity, Resource.String.evisit_step_payment, Resource.String.evisit_payment_required);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Payment step continue failed");
            }
        }

        private void OnCardSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // A tap only records the position; NotifyDataSetChanged then redraws the rows so
                // the adapter can show the new choice.
                _cardsAdapter.SelectedIndex = e.Position;
                _cardsAdapter.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Select saved card failed");
            }
        }
    }
}
