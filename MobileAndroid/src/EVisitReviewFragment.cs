namespace Mobile.Android
{
    /// <summary>
    /// The review step of the visit request, in its plain form: its caption and the continue button.
    /// </summary>
    public class EVisitReviewFragment : EVisitBaseFragment
    {
        public override int Number
        {
            get { return (int)EVisitSteps.Review; }
        }
    }
}
