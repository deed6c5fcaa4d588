// Stand-in for the support library's android.support.v7.app.AppCompatActivity: a FragmentActivity
// whose action bar is the support ActionBar, either a Toolbar from its layout (SetSupportActionBar) or,
// when its theme is not a NoActionBar one, the window's own.
using Android.Support.V7.Widget;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : global::Android.Support.V4.App.FragmentActivity
    {
        private ActionBar supportActionBar;

        public ActionBar SupportActionBar
        {
            get
            {
                if (supportActionBar == null && HasWindowActionBar)
                    supportActionBar = new ActionBar(this, null);
                return supportActionBar;
            }
        }

        public void SetSupportActionBar(Toolbar toolbar)
        {
            supportActionBar = toolbar == null ? null : new ActionBar(this, toolbar);
        }

        internal override string ActionBarTitle => SupportActionBar?.Title;

        internal override bool ActionBarHomeAsUp => SupportActionBar?.HomeAsUp ?? false;
    }
}
