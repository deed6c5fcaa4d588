namespace Mobile.Android
{
    /// <summary>
    /// The pharmacy step of the visit request, in its plain form: its caption and the continue button.
    /// </summary>
    public class EVisitPharmacyFragment : EVisitBaseFragment
    {
        public override int Number
        {
            get { return (int)EVisitSteps.Pharmacy; }
        }
    }
}
