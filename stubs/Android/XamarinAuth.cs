// Stand-in for Xamarin.Auth's Android UI: GetUI gives an intent for a web page activity that runs the authenticator.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.Auth
{
    public static partial class AuthenticatorExtensions
    {
        public static Intent GetUI(this OAuth2Authenticator authenticator, Context context)
        {
            var key = Guid.NewGuid().ToString("N");
            WebAuthenticatorActivity.Pending[key] = authenticator;
            return new Intent(context, typeof(WebAuthenticatorActivity)).PutExtra(WebAuthenticatorActivity.StateKey, key);
        }
    }

    public partial class WebAuthenticatorActivity : Activity
    {
        internal const string StateKey = "StateKey";
        internal static readonly Dictionary<string, OAuth2Authenticator> Pending = new Dictionary<string, OAuth2Authenticator>();

        public OAuth2Authenticator Authenticator { get; private set; }
        // The page the web view shows.
        public Uri Url { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            var key = Intent.GetStringExtra(StateKey);
            Authenticator = Pending[key];
            Pending.Remove(key);
            Authenticator.Completed += (sender, e) => Finish();
            Url = Authenticator.GetInitialUrlAsync().Result;
        }

        // Stand-in: the device stand-in's web view loads a page (e.g. the redirect its sign-in page sent it to).
        public void Navigate(Uri url)
        {
            Url = url;
            Authenticator.OnPageLoading(url);
        }
    }
}
