using System.Collections.Generic;

namespace Mobile.Android.Manager
{
    /// <summary>
    /// The steps of the visit request in order, with the status of each: the current step is in
    /// progress, those before it are complete and those after it not started. A new manager starts
    /// on the first step.
    /// </summary>
    public class EVisitStepManager
    {
        public static EVisitStepManager Instance { get; } = new EVisitStepManager();

        public EVisitStepManager()
        {
            Steps = new List<EVisitStep>
            {
                new EVisitStep((int)EVisitSteps.Patient, Resource.Id.stepPatientButton, Resource.String.evisit_step_patient),
                new EVisitStep((int)EVisitSteps.Medical, Resource.Id.stepMedicalButton, Resource.String.evisit_step_medical),
                new EVisitStep((int)EVisitSteps.Pharmacy, Resource.Id.stepPharmacyButton, Resource.String.evisit_step_pharmacy),
                new EVisitStep((int)EVisitSteps.Payment, Resource.Id.stepPaymentButton, Resource.String.evisit_step_payment),
                new EVisitStep((int)EVisitSteps.Review, Resource.Id.stepReviewButton, Resource.String.evisit_step_review),
            };
            SetCurrentStep((int)EVisitSteps.Patient);
        }

        public List<EVisitStep> Steps { get; }

        public void SetCurrentStep(int number)
        {
            foreach (var step in Steps)
            {
                if (step.Number < number)
                    step.Status = EVisitStepStatus.Complete;
                else if (step.Number == number)
                    step.Status = EVisitStepStatus.InProgress;
                else
                    step.Status = EVisitStepStatus.NotStarted;
                step.IsCurrent = step.Number == number;
            }
        }
    }
}
