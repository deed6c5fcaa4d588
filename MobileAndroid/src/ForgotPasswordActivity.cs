using Android.App;

namespace Mobile.Android
{
    /// <summary>
    /// Sets a new password from a reset link; it lists what it was handed.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar")]
    public class ForgotPasswordActivity : ExtrasActivity
    {
        protected override int TitleId => Resource.String.title_forgot_password;
    }
}
