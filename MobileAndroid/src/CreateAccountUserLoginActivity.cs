using Android.App;

namespace Mobile.Android
{
    /// <summary>
    /// Sets up the login of an invited account; it lists what it was handed.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar")]
    public class CreateAccountUserLoginActivity : ExtrasActivity
    {
        protected override int TitleId => Resource.String.title_create_account_user_login;
    }
}
