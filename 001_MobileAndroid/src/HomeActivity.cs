using Android.App;

namespace Mobile.Android
{
    /// <summary>
    /// The signed-in home screen; it lists what it was handed.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar")]
    public class HomeActivity : ExtrasActivity
    {
        protected override int TitleId => Resource.String.title_home;
    }
}
