using Android.App;

namespace Mobile.Android
{
    /// <summary>
    /// Welcomes an unregistered person invited to a scheduled visit; it lists what it was handed.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar")]
    public class ScheduledVisitLandingActivity : ExtrasActivity
    {
        protected override int TitleId => Resource.String.title_scheduled_visit_landing;
    }
}
