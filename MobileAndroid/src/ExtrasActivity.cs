using System.Linq;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace Mobile.Android
{
    /// <summary>
    /// A titled screen that lists what it was handed: one row per extra of its intent.
    /// </summary>
    public abstract class ExtrasActivity : BaseActivity
    {
        protected abstract int TitleId { get; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ExtrasActivity);

            SetSupportActionBar(FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetTitle(TitleId);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ShowExtras();
        }

        /// <summary>
        /// Brought to the front again (a notification's tap): it lists what it is handed now.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            Intent = intent;
            ShowExtras();
        }

        private void ShowExtras()
        {
            var extras = Intent.Extras;
            var rows = extras == null ? new string[0] : extras.KeySet().OrderBy(k => k).Select(k => k + ": " + extras.Get(k)).ToArray();
            FindViewById<ListView>(Resource.Id.listView_extras).Adapter = new ArrayAdapter<string>(this, Resource.Layout.ListRow, rows);
        }
    }
}
