/*
 * Extends the Xamarin.Forms WebView with four settable delegate properties; nothing in this class
 * assigns or invokes them.
 */
using System;
using System.Net;
using Xamarin.Forms;

namespace BrireDor.UI
{
    public class CookieWebView : WebView
    {
        public Action<string> CustomNavigating { get; set; }

        public Action<string> CustomNavigated { get; set; }

        public Action<CookieCollection, string> OnNewURLLoaded { get; set; }

        public Action ClearCache { get; set; }
    }
}
