// Stand-in for the support library's android.support.v7.app.ActionBar: the bar at the top of an
// AppCompatActivity, shown either by a Toolbar set with SetSupportActionBar or, for a theme with
// an action bar, by the window itself; it holds the title and whether the up arrow shows.
using Android.App;
using Android.Support.V7.Widget;

namespace Android.Support.V7.App
{
    public class ActionBar : Java.Lang.Object
    {
        private readonly Activity activity;
        private readonly Toolbar toolbar;
        private bool homeAsUp;

        internal ActionBar(Activity activity, Toolbar toolbar)
        {
            this.activity = activity;
            this.toolbar = toolbar;
            if (toolbar != null && activity.Title != null)
                toolbar.Title = activity.Title;
        }

        public string Title
        {
            get
            {
                return toolbar == null ? activity.Title : toolbar.Title;
            }
            set
            {
                if (toolbar == null)
                    activity.Title = value;
                else
                    toolbar.Title = value;
            }
        }

        internal bool HomeAsUp => homeAsUp;

        public void SetTitle(int resId)
        {
            Title = activity.GetString(resId);
        }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
            homeAsUp = showHomeAsUp;
            if (toolbar != null)
                toolbar.NavigationUp = showHomeAsUp;
        }

        /// <summary>The home icon beside the title: nothing the text screen shows.</summary>
        public void SetDisplayShowHomeEnabled(bool showHome)
        {
        }
    }
}
