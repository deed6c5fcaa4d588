using Android.App;

namespace Mobile.Android
{
    /// <summary>
    /// Starts a new account; it lists what it was handed.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar")]
    public class CreateAccountActivity : ExtrasActivity
    {
        protected override int TitleId => Resource.String.title_create_account;
    }
}
