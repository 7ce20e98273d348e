using System;
using System.Net;
using Android.Content;
using Android.Graphics;
using Android.Webkit;
using BrireDor.Droid.Renderers;
using BrireDor.UI;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CookieWebView), typeof(CookieWebViewRenderer))]
namespace BrireDor.Droid.Renderers
{
    // Loads the CookieWebView's page in an Android WebView and hands each loaded page's cookies to the element.
    public class CookieWebViewRenderer : ViewRenderer<CookieWebView, Android.Webkit.WebView>
    {
        public CookieWebViewRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<CookieWebView> e)
        {
            base.OnElementChanged(e);
            // Without a new element there is nothing to wire.
            if (e.NewElement == null)
                return;
            // The native WebView is reused across element changes; only the client and callbacks
            // are rebound to the new element.
            if (Control == null)
                SetNativeControl(new Android.Webkit.WebView(Context));
            Control.SetWebViewClient(new CookieWebViewClient(e.NewElement));
            // Lets shared code wipe the WebView cache and every cookie in the app-wide
            // CookieManager.
            e.NewElement.ClearCache = () =>
            {
                Control.ClearCache(true);
                CookieManager.Instance.RemoveAllCookies(null);
            };
            // Only URL sources are loaded here.
            if (e.NewElement.Source is UrlWebViewSource source)
                Control.LoadUrl(source.Url);
        }

        class CookieWebViewClient : WebViewClient
        {
            readonly CookieWebView element;

            public CookieWebViewClient(CookieWebView element)
            {
                this.element = element;
            }

            public override void OnPageStarted(Android.Webkit.WebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                element.CustomNavigating?.Invoke(url);
            }

            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);
                element.CustomNavigated?.Invoke(url);

                var cookies = new CookieCollection();
                // GetCookie returns a single "a=1; b=2" string, or null when the URL has no
                // cookies; null is treated as empty.
                foreach (var pair in (CookieManager.Instance.GetCookie(url) ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Splits on the first '=' only, so "a=b=c" gives name "a" and value "b=c"; a
                    // bare name gets an empty value.
                    var parts = pair.Split(new[] { '=' }, 2);
                    cookies.Add(new Cookie(parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : ""));
                }
                element.OnNewURLLoaded?.Invoke(cookies, url);
            }
        }
    }
}
