// Stand-in for Mono.Android's Android.Webkit: a web view that fetches its pages over HTTPS, following redirects page by page,
// and the cookie manager that keeps the cookies the pages set.
using System;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;

namespace Android.Webkit
{
    public partial class WebView : Android.Views.View
    {
        WebViewClient client = new WebViewClient();

        public WebView(Context context) : base(context) { }

        public string Url { get; private set; }
        // Stand-in: the text of the page shown, for the device stand-in's screen.
        public string Text { get; private set; }

        public void SetWebViewClient(WebViewClient client) => this.client = client;

        // Stand-in: the web view keeps no cache.
        public void ClearCache(bool includeDiskFiles) { }

        public void LoadUrl(string url) => Load(new Uri(url));

        async void Load(Uri url)
        {
            using (var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = CookieManager.Instance.Cookies }))
                while (url != null)
                {
                    Url = url.AbsoluteUri;
                    client.OnPageStarted(this, Url, null);
                    var response = await http.GetAsync(url);
                    Text = Regex.Replace(await response.Content.ReadAsStringAsync(), "<[^>]*>", "").Trim();
                    client.OnPageFinished(this, Url);
                    url = response.Headers.Location == null ? null : new Uri(url, response.Headers.Location);
                }
        }
    }

    public partial class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    public partial interface IValueCallback
    {
    }

    public partial class CookieManager : Java.Lang.Object
    {
        public static CookieManager Instance { get; } = new CookieManager();

        // Stand-in: the cookies of all web views.
        internal CookieContainer Cookies { get; private set; } = new CookieContainer();

        public string GetCookie(string url) => Cookies.GetCookieHeader(new Uri(url));

        public void RemoveAllCookies(IValueCallback callback) => Cookies = new CookieContainer();
    }
}
