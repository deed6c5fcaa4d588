using Android.App;
using Android.Content.PM;

namespace Mobile.Android
{
    /// <summary>
    /// The insurance step of the profile wizard, for a patient without a subscriber id on file.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class InsuranceActivity : WizardStepActivity
    {
        protected override int TitleId => Resource.String.insurance_step_title;
    }
}
