/*
 * Shows a single sign-on page in a web view, picks a session cookie out of a post-login page load,
 * and stores it for the environment's host. The first matching cookie triggers
 * NavigateToHomeScreen, which fetches and saves a profile only when none exists yet, then logs the
 * app in. The loading indicator is shown when navigation starts and hidden when it ends.
 */
using System;
using System.Threading.Tasks;
using BrireDor.Screens.Profile;
using BrireDor.Services;
using BrireDor.Storage;
using BrireDor.Translations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace BrireDor.Screens.Profile {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginWithSSOPage : BasePage
    {
        /// <summary>
        /// Supplies the sign-on URL, the host used for the cookie and the profile request, and the
        /// organisation saved on the profile.
        /// </summary>
        Models.Environment environment;
        /// <summary>
        /// Copied onto the fetched profile before it is saved.
        /// </summary>
        string entryEmail;

        public LoginWithSSOPage(Models.Environment environment, string entryEmail)
        {
            InitializeComponent();
            SSOWebView.Source = new UrlWebViewSource { Url = environment.Authentication.SSO.URL };
            this.environment = environment;
            this.entryEmail = entryEmail;
            SSOWebView.CustomNavigating += SSOWebView_Navigating;
            SSOWebView.CustomNavigated += SSOWebView_Navigated;
            SSOWebView.OnNewURLLoaded += OnNewURLLoaded;
            ButtonBack.Clicked += ButtonBack_Clicked;
        }

        void SSOWebView_Navigated(string url)
        {
              HideActivityIndicator();
        }

        void SSOWebView_Navigating(string url)
        {
            DisplayActivityIndicator(Translations.Translations.LabelLoading);
        }

        private async void OnNewURLLoaded(System.Net.CookieCollection cookieCollection,string URL)
        {
            // Only a page on a "briredor" URL that is not a sign-in or login page counts as signed
            // in, so a URL containing "/login" is skipped even if it sets cookies.
            if (URL.ToLower().Contains("briredor") &&
                  !URL.ToLower().Contains("signin") &&
                  !URL.ToLower().Contains("login"))
            {
                foreach (System.Net.Cookie cookie in cookieCollection)
                {
                    // The first cookie whose name contains "session" but not ".net" is used; later
                    // cookies are ignored because of the return below.
                    if (!string.IsNullOrEmpty(cookie.Name) &&
                        cookie.Name.ToLower().Contains("session") &&
                        !cookie.Name.ToLower().Contains(".net"))
                    {
                        // On Android the value can carry trailing attributes, so "abc;path=/" is
                        // cut to "abc".
                        if (Xamarin.Forms.Device.RuntimePlatform == "Android" &&
                            cookie.Value.Contains(";"))
                        {
                            cookie.Value = cookie.Value.Substring(0, cookie.Value.IndexOf(";"));
                        }

                        System.Net.CookieCollection cookies = new System.Net.CookieCollection();
                        cookies.Add(cookie);
                        System.Net.CookieContainer cookieContainer = new System.Net.CookieContainer();
                        cookieContainer.Add(new Uri($"https://{environment.Host}/"), cookies);

                        CookieStorage.StoreCookies(cookieContainer);
                        // Unhooked during the await so page loads meanwhile cannot store cookies
                        // or log in again; rehooked afterwards, including when login ends with an
                        // error banner.
                        SSOWebView.OnNewURLLoaded -= OnNewURLLoaded;
                        await NavigateToHomeScreen();
                        SSOWebView.OnNewURLLoaded += OnNewURLLoaded;
                        return;
                    }
                }
            }
        }
      
        async Task NavigateToHomeScreen()
        {
            if(Models.Profile.Current() == null){
                DisplayActivityIndicator(Translations.Translations.LabelLoggingIn);
                RequestResult result = await ServiceFactory.GetProfileService(environment.Host).GetRequest();
                Models.Profile profile = new Models.Profile();
                HideActivityIndicator();

                // Unauthorized stops with a credentials error and saves nothing.
                if (result.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    DisplayErrorBanner(BrireDor.Translations.Translations.ErrorMessageLoginInvalidCredentials);
                    return;
                }

                // Requires the exact Profile type; anything else counts as an internal error.
                if (result.Success() && result.ResultData.GetType() == typeof(Models.Profile))
                {
                    profile = (Models.Profile)result.ResultData;
                }
                else
                {
                    DisplayErrorBanner(BrireDor.Translations.Translations.InternalError);
                    return;
                }
                profile.Email = entryEmail;
                profile.EnvironmenOrganisation = environment.Organisation;
                profile.EnvironmentHost = environment.Host;
                await Database.Instance().Create(profile);

                await new BrireDor.Services.DataProviders.PushNotificationTokenService().UpdatePushNotificationToken();
            }
         
            SSOWebView.ClearCache?.Invoke();
            ((App)Application.Current).Login(Models.Profile.Current());
        }
    }
}
