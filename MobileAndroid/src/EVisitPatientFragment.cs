namespace Mobile.Android
{
    /// <summary>
    /// The patient step of the visit request, in its plain form: its caption and the continue button.
    /// </summary>
    public class EVisitPatientFragment : EVisitBaseFragment
    {
        public override int Number
        {
            get { return (int)EVisitSteps.Patient; }
        }
    }
}
