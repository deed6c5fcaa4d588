// Stand-in for Android's android.webkit.WebView: a view showing a web page. LoadUrl fetches an
// http(s) page on a background thread and keeps its title, text and links (<a href>, resolved
// against the page's URL); its client hears OnPageStarted before the fetch and OnPageFinished
// after it, both on the UI thread. Another scheme, or a failed fetch, shows the error page a
// WebView shows. The device screen lists the page's title, URL, text and links; the device's
// `open URL` command follows a link as a tap on it does: the client's ShouldOverrideUrlLoading
// decides, and with no client the link goes to the app that handles it (the browser, the
// dialer), as Android's default does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Webkit
{
    public class WebView : View
    {
        private const RegexOptions Html = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private static readonly Regex TitleElement = new Regex(@"<title[^>]*>(.*?)</title\s*>", Html);
        private static readonly Regex Anchor = new Regex(@"<a\s[^>]*?\bhref\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))[^>]*>(.*?)</a\s*>", Html);
        private static readonly Regex Unshown = new Regex(@"<(head|script|style)\b.*?</\1\s*>", Html);
        private static readonly Regex Element = new Regex(@"<[^>]*>", Html);
        private static readonly Regex Space = new Regex(@"\s+");
        private static readonly Regex Scheme = new Regex(@"^[a-zA-Z][a-zA-Z0-9+.-]*:");

        private WebViewClient client;
        private int loads;
        private bool loading;
        private Page page;


        public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetWebViewClient(WebViewClient client)
        {
            this.client = client;
        }

        public void LoadUrl(string url)
        {
            CheckThread();
            int load = ++loads;
            loading = true;
            page = new Page { Url = url };
            Looper main = Looper.Main;
            main.Post(() =>
            {
                if (load != loads)
                    return;
                client?.OnPageStarted(this, url, null);
                Task.Run(async () =>
                {
                    Page loaded = await Fetch(url).ConfigureAwait(false);
                    main.Post(() => Show(load, loaded));
                });
            });
        }

        /// <summary>The user follows a link of the page (the device's `open URL`).</summary>
        internal void FollowLink(string link)
        {
            string url = Resolve(page?.Url, link);
            if (client == null)
            {
                Context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url)));
                return;
            }
            if (!client.ShouldOverrideUrlLoading(this, new LinkRequest(global::Android.Net.Uri.Parse(url))))
                LoadUrl(url);
        }

        private void Show(int load, Page loaded)
        {
            if (load != loads)
                return;
            page = loaded;
            loading = false;
            client?.OnPageFinished(this, loaded.Url);
        }

        internal override string Describe()
        {
            if (page == null)
                return "";
            if (loading)
                return "loading " + page.Url;
            string shown = (page.Title == null ? "" : TextView.Quote(page.Title) + " ") + page.Url;
            if (page.Error != null)
                shown += " [error: " + page.Error + "]";
            if (!string.IsNullOrEmpty(page.Text))
                shown += " text " + TextView.Quote(page.Text);
            if (page.Links.Count > 0)
                shown += " links: " + string.Join(", ", page.Links.Select(l => TextView.Quote(l.Key) + " " + l.Value));
            return shown;
        }

        private static async Task<Page> Fetch(string url)
        {
            if (!Scheme.IsMatch(url) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                return Page.Failed(url, "net::ERR_UNKNOWN_URL_SCHEME");
            try
            {
                using (HttpResponseMessage response = await Http.GetAsync(uri).ConfigureAwait(false))
                {
                    string html = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    Page loaded = Parse((response.RequestMessage?.RequestUri ?? uri).ToString(), html);
                    if (!response.IsSuccessStatusCode)
                        loaded.Error = "HTTP " + (int)response.StatusCode;
                    return loaded;
                }
            }
            catch (HttpRequestException e)
            {
                return Page.Failed(url, "net::ERR_CONNECTION_FAILED (" + e.Message + ")");
            }
            catch (TaskCanceledException)
            {
                return Page.Failed(url, "net::ERR_TIMED_OUT");
            }
        }

        private static Page Parse(string url, string html)
        {
            Match title = TitleElement.Match(html);
            var loaded = new Page
            {
                Url = url,
                Title = title.Success ? Plain(title.Groups[1].Value) : null,
                Text = Plain(Unshown.Replace(html, " ")),
            };
            foreach (Match a in Anchor.Matches(html))
            {
                string href = WebUtility.HtmlDecode(a.Groups[1].Success ? a.Groups[1].Value : a.Groups[2].Success ? a.Groups[2].Value : a.Groups[3].Value).Trim();
                loaded.Links.Add(new KeyValuePair<string, string>(Plain(a.Groups[4].Value), Resolve(url, href)));
            }
            return loaded;
        }

        /// <summary>Markup's text as shown: tags dropped, entities decoded, white space collapsed.</summary>
        private static string Plain(string markup)
        {
            return Space.Replace(WebUtility.HtmlDecode(Element.Replace(markup, " ")), " ").Trim();
        }

        /// <summary>A link as the page means it: one without a scheme is relative to the page's URL.</summary>
        private static string Resolve(string pageUrl, string link)
        {
            if (Scheme.IsMatch(link) || pageUrl == null || !Uri.TryCreate(pageUrl, UriKind.Absolute, out Uri page))
                return link;
            return Uri.TryCreate(page, link, out Uri resolved) ? resolved.ToString() : link;
        }

        private sealed class Page
        {
            internal string Url { get; set; }

            internal string Title { get; set; }

            internal string Text { get; set; }

            internal string Error { get; set; }

            internal List<KeyValuePair<string, string>> Links { get; } = new List<KeyValuePair<string, string>>();

            internal static Page Failed(string url, string error)
            {
                return new Page { Url = url, Title = "Webpage not available", Error = error };
            }
        }

        private sealed class LinkRequest : Java.Lang.Object, IWebResourceRequest
        {
            internal LinkRequest(global::Android.Net.Uri url)
            {
                Url = url;
            }

            public global::Android.Net.Uri Url { get; }
        }
    }
}
