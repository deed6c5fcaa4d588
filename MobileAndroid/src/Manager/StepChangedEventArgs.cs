using System;

namespace Mobile.Android.Manager
{
    /// <summary>
    /// The number of the step to show.
    /// </summary>
    public class StepChangedEventArgs : EventArgs
    {
        public StepChangedEventArgs(int newStepNumber)
        {
            NewStepNumber = newStepNumber;
        }

        public int NewStepNumber { get; }
    }
}
