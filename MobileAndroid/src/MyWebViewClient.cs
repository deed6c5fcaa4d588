/*
 * Keeps page navigation inside the WebView, passes tel: and mailto: links to subscribers, and
 * shows an optional progress view while pages load. Both ShouldOverrideUrlLoading overloads follow
 * one rule. A tel: or mailto: URL, in any letter case, goes to its event when that event has a
 * subscriber. Any other URL is loaded in the same view.
 */
using System;
using Android.Graphics;
using Android.Webkit;
using Android.Views;

namespace Mobile.Android {
    public class MyWebViewClient : WebViewClient {
        private View _progressBar;
        public event EventHandler<string> OnPhoneNumberLink;
        public event EventHandler<string> OnEmailLink;

        private readonly string TEL_URL_PREFIX = "tel:";
        private readonly string EMAIL_URL_PREFIX = "mailto:";

        /// <summary>
        /// The progress view may be null; page start and finish then only call the base class.
        /// </summary>
        public MyWebViewClient(View progressBar = null) {
            _progressBar = progressBar;
        }

        /// <summary>
        /// Returning true after LoadUrl marks the navigation as handled, so links stay in this
        /// view. A tel: link with no subscriber is loaded like any other URL.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, string url) {
            if (url.StartsWith(TEL_URL_PREFIX, StringComparison.OrdinalIgnoreCase) && OnPhoneNumberLink != null) {
                OnPhoneNumberLink(this, url);
                return true;
            } else if (url.StartsWith(EMAIL_URL_PREFIX, StringComparison.OrdinalIgnoreCase) && OnEmailLink != null) {
                OnEmailLink(this, url);
                return true;
            }
            view.LoadUrl(url);
            return true;
        }

        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) {
            if (request.Url.ToString().StartsWith(TEL_URL_PREFIX, StringComparison.OrdinalIgnoreCase) && OnPhoneNumberLink != null) {
                OnPhoneNumberLink(this, request.Url.ToString());
                return true;
            } else if (request.Url.ToString().StartsWith(EMAIL_URL_PREFIX, StringComparison.OrdinalIgnoreCase) && OnEmailLink != null) {
                OnEmailLink(this, request.Url.ToString());
                return true;
            }
            view.LoadUrl(request.Url.ToString());
            return true;
        }

        public override void OnPageStarted(WebView view, string url, Bitmap favicon) {
            if (_progressBar != null) {
                _progressBar.Visibility = ViewStates.Visible;
            }
            base.OnPageStarted(view, url, favicon);
        }

        public override void OnPageFinished(WebView view, string url) {
            base.OnPageFinished(view, url);
            if (_progressBar != null) {
                _progressBar.Visibility = ViewStates.Gone;
            }
        }
    }
}
