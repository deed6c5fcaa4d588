// Stand-in for the support library's android.support.customtabs.CustomTabsIntent: a browser tab
// shown over the app (AppAuth opens its sign-in pages in one). LaunchUrl opens the URI as a
// browser does, so the device screen lists it as opened; the toolbar color is only held.
using Android.Content;

namespace Android.Support.CustomTabs
{
    public sealed class CustomTabsIntent : Java.Lang.Object
    {
        private CustomTabsIntent(int? toolbarColor)
        {
            ToolbarColor = toolbarColor;
        }

        internal int? ToolbarColor { get; }

        public void LaunchUrl(Context context, global::Android.Net.Uri url)
        {
            context.StartActivity(new Intent(Intent.ActionView, url));
        }

        public sealed class Builder : Java.Lang.Object
        {
            private int? toolbarColor;

            public Builder SetToolbarColor(int color)
            {
                toolbarColor = color;
                return this;
            }

            public CustomTabsIntent Build()
            {
                return new CustomTabsIntent(toolbarColor);
            }
        }
    }
}
