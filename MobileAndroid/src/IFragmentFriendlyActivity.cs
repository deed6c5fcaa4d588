/*
 * Contract for an activity that shows numbered fragments, announces step changes and records
 * completed fragments.
 */
using Mobile.Android.Manager;

namespace Mobile.Android
{
    public interface IFragmentFriendlyActivity
    {
        void ShowFragment(int fragmentNumber);
        event StepChanged OnStepNumberChanged;
        void SetFragmentComplete(EVisitBaseFragment fragment);
    }
}
