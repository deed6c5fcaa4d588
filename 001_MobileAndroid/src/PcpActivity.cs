using Android.App;
using Android.Content.PM;

namespace Mobile.Android
{
    /// <summary>
    /// The primary care physician step of the profile wizard, after the medical history.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PcpActivity : WizardStepActivity
    {
        protected override int TitleId => Resource.String.pcp_step_title;
    }
}
