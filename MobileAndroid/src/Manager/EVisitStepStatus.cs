/*
 * Progress states of one e-visit step; without explicit values they are numbered 0, 1 and 2.
 */
namespace Mobile.Android.Manager
{
    public enum EVisitStepStatus
    {
        NotStarted,
        InProgress,
        Complete,
    }
}
