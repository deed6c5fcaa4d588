// Stand-in for the support library's android.support.customtabs.CustomTabsIntent: a browser tab
// shown over the app (AppAuth opens its sign-in pages in one). LaunchUrl opens the URI as a
// browser does, so the device screen lists it as opened; the toolbar color is not shown.
using Android.Content;

namespace Android.Support.CustomTabs
{
    public sealed class CustomTabsIntent : Java.Lang.Object
    {
        private CustomTabsIntent()
        {
        }

        public void LaunchUrl(Context context, global::Android.Net.Uri url)
        {
            context.StartActivity(new Intent(Intent.ActionView, url));
        }

        public sealed class Builder : Java.Lang.Object
        {
            public Builder SetToolbarColor(int color)
            {
                return this;
            }

            public CustomTabsIntent Build()
            {
                return new CustomTabsIntent();
            }
        }
    }
}
