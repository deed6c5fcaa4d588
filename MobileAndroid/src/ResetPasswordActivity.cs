using Android.App;

namespace Mobile.Android
{
    /// <summary>
    /// Asks for the account whose password to reset; it lists what it was handed.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar")]
    public class ResetPasswordActivity : ExtrasActivity
    {
        protected override int TitleId => Resource.String.title_reset_password;
    }
}
