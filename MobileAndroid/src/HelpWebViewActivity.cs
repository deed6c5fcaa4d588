using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Mobile.SAL.Common;
using Mobile.Util.Common.Logging;

namespace Mobile.Android
{
    /// <summary>
    /// The help page from the service's server, in a WebView. Its phone and e-mail links open the
    /// dialer and the mail app; other links load in the same view.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HelpWebViewActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Logger.Instance.Info("Help activity launched");

            SetContentView(Resource.Layout.HelpWebView);

            var toolbar = FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetTitle(Resource.String.help_title);
            SupportActionBar.SetDisplayShowHomeEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            var webViewClient = new MyWebViewClient(FindViewById<View>(Resource.Id.progressBar_help));
            webViewClient.OnPhoneNumberLink += (sender, url) => OpenLink(Intent.ActionDial, url);
            webViewClient.OnEmailLink += (sender, url) => OpenLink(Intent.ActionSendto, url);

            WebView webView = FindViewById<WebView>(Resource.Id.webView_help);
            webView.SetWebViewClient(webViewClient);
            webView.LoadUrl(ServiceConfiguration.ServerUrl + GetString(Resource.String.help_page_path));
        }

        public override void OnBackPressed()
        {
            GoBackRequested();
        }

        /// <summary>
        /// Hands a tel: link to the dialer or a mailto: link to the mail app.
        /// </summary>
        private void OpenLink(string action, string url)
        {
            try
            {
                StartActivity(new Intent(action, global::Android.Net.Uri.Parse(url)));
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to open help link " + url);
            }
        }
    }
}
