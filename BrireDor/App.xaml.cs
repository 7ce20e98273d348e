using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using BrireDor.Helpers;
using BrireDor.Models;
using BrireDor.Screens;
using BrireDor.Screens.Feedback;
using BrireDor.Screens.Profile;
using BrireDor.Services;
using BrireDor.Services.DataProviders;
using BrireDor.Services.DependencyServices;
using BrireDor.Storage;
using Xamarin.Forms;

namespace BrireDor
{
    public partial class App : Application
    {
        private int isLoggingOut;

        public IAnalyticsService AnalyticsService { get; }

        public App(IAnalyticsService analyticsService, string pushNotificationData = "")
        {
            InitializeComponent();
            AnalyticsService = analyticsService;

            var deviceLanguage = DependencyService.Get<ILocalize>().GetDeviceCultureInfo().TwoLetterISOLanguageName;
            // Uses the device language only if it is English or Dutch; any other language gets the
            // fallback culture.
            DependencyService.Get<ILocalize>().SetAppCulture(new CultureInfo(deviceLanguage == GlobalConstants.ENGLISH_SHORTCODE || deviceLanguage == GlobalConstants.DUTCH_SHORTCODE ? deviceLanguage : GlobalConstants.FALLBACK_LANGUAGE));
            var profile = Profile.Current();
            if (profile != null && profile.IsLoggedIn())
            {
                if (!string.IsNullOrEmpty(profile.Language))
                {
                    // A logged-in user's saved language overrides the device-based culture set
                    // above.
                    DependencyService.Get<ILocalize>().SetAppCulture(new CultureInfo(profile.Language));
                }
                MainPage = new NavigationPage(new FeedbackOverview(pushNotificationData));
            }
            else
            {
                // Without a login, the notification data is kept in AppLinkString to be handled
                // later instead of being passed to a page.
                GlobalHelpers.AppLinkString = pushNotificationData;
                MainPage = new NavigationPage(new LoginEmailPage());
            }
        }

        public void Login(Profile profile)
        {
            MainPage = new OnBoardingPage();
        }

        public async Task LogoutAsync()
        {
            // Exchange returns the previous flag, so only the first of several overlapping calls
            // proceeds; the rest return at once.
            if (Profile.Current() == null || Interlocked.Exchange(ref isLoggingOut, 1) == 1)
            {
                return;
            }

            // Steps run in order; if one throws, the later steps, including the page swap, are
            // skipped and the exception reaches the caller.
            try
            {
                await new PushNotificationTokenService().DeletePushNotificationToken();
                await Database.Instance().DeleteAllDataAsync();
                CookieStorage.DeleteCookies();
                Profile.UnsetCurrent();

                MainPage = new NavigationPage(new LoginEmailPage());
            }
            finally
            {
                // Reset even on failure so a later logout can be tried again.
                isLoggingOut = 0;
            }
        }

        protected override void OnSleep()
        {
            // Subscribers must use Subscribe<App, bool> with the "OnSleep" message to receive
            // this.
            MessagingCenter.Send(this, "OnSleep", true);
        }
    }
}
