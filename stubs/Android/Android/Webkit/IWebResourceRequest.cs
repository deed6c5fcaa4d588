// Stand-in for Android's android.webkit.WebResourceRequest: the link a WebView is about to follow.
namespace Android.Webkit
{
    public interface IWebResourceRequest
    {
        global::Android.Net.Uri Url { get; }
    }
}
