namespace Mobile.Android
{
    /// <summary>
    /// The medical step of the visit request, in its plain form: its caption and the continue button.
    /// </summary>
    public class EVisitMedicalFragment : EVisitBaseFragment
    {
        public override int Number
        {
            get { return (int)EVisitSteps.Medical; }
        }
    }
}
