using Android.App;

namespace Mobile.Android
{
    /// <summary>
    /// Shown when a screen fails to load; it lists what it was handed.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar")]
    public class ErrorPageActivity : ExtrasActivity
    {
        protected override int TitleId => Resource.String.title_error_page;
    }
}
