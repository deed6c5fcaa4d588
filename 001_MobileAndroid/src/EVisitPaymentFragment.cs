using System;
using Android.Views;
using Android.Widget;
using Mobile.DOL.Common;
using Mobile.Util.Common.Logging;

namespace Mobile.Android
{
    /// <summary>
    /// The payment step: the visit's insurances (InsuranceOptionsFragment; the one chosen becomes
    /// the visit's current insurance, the add row opens the insurance screen) and the patient's
    /// saved cards, where a tap selects one.
    /// </summary>
    public class EVisitPaymentFragment : EVisitBaseFragment
    {
        private InsuranceOptionsFragment _insuranceOptions;
        private PaymentOptionListAdapter _cardsAdapter;

        public override int Number
        {
            get { return (int)EVisitSteps.Payment; }
        }

        protected override void OnCreateStepContent(LayoutInflater inflater, ViewGroup content)
        {
            var view = inflater.Inflate(Resource.Layout.EVisitPaymentStep, content, true);

            _insuranceOptions = new InsuranceOptionsFragment { _visit = Visit };
            _insuranceOptions.OnInsuranceSelectedEvent += OnInsuranceSelected;
            _insuranceOptions.OnPatientRetailListUpdated += OnAddInsurance;
            var transaction = Activity.FragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.insuranceOptionsContainer, _insuranceOptions);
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
                Activity.StartActivity(typeof(InsuranceActivity));
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Open insurance screen from payment step failed");
            }
        }

        private void OnCardSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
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
