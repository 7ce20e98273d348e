/*
 * Onboarding page that offers push notifications. Both handlers set the same application property
 * flag, true on cancel and false on allow, then replace the main page with a new navigation stack
 * rooted at the feedback overview.
 */
using System;
using BrireDor.Screens.Feedback;
using BrireDor.Services.DependencyServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnBoardPushNotificationPage : BasePage
    {
        public OnBoardPushNotificationPage()
        {
            InitializeComponent();
            CancelButton.Clicked += CancelButton_Clicked;
        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            Application.Current.Properties["IsToShowOnBoardPushNotification"] = true;
            Application.Current.MainPage = new NavigationPage(new FeedbackOverview(""));
        }

        private async void AllowPushNotifications_Tapped(object sender, EventArgs e)
        {
            Application.Current.Properties["IsToShowOnBoardPushNotification"] = false;
            // Waits for the permission request to finish before leaving the page.
            await DependencyService.Get<INotificationPermission>()?.AskForPermission();
            Application.Current.MainPage = new NavigationPage(new FeedbackOverview(""));
        }
    }
}
