/*
 * Lets the user switch the two push notification settings, review and compliment, and save them.
 * Taps only flip local flags and swap toggle images; nothing reaches the profile until Confirm.
 * Confirm sends both flags in one patch request. If it succeeds, the page copies the server's
 * values into the shared profile, stores it in the database and leaves the page.
 */
using System;
using BrireDor.Models;
using BrireDor.Services;
using BrireDor.Storage;
using BrireDor.Translations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsSettingsPage : BasePage
    {
        /// <summary>
        /// Working copies of the two settings, changed by taps; the profile itself is only changed
        /// after a successful patch.
        /// </summary>
        private bool IsFeedbackNotificationEnabled;
        private bool IsComplimentNotificationEnabled;
        Models.Profile profile;

        public NotificationsSettingsPage(Models.Profile profile)
        {
            InitializeComponent();
            this.profile = profile;
            // Seeded from the profile before the images are set, so the toggles first show the
            // stored state.
            IsFeedbackNotificationEnabled = profile.IsPushReviewsEnabled;
            IsComplimentNotificationEnabled = profile.IsPushComplimentEnabled;
            SetFeedbackImage();
            SetComplimentImage();
            NavigationBarVisible = true;
            Title = Translations.Translations.Label_Notification;
            ButtonConfirm.Clicked += ButtonConfirm_Clicked;
        }

        public override void SetTopGradientEndColor()
        {
            NavigationBarGradientEndColor = (Color)Application.Current.Resources["LightGrayColorShade"];
        }

        private void FeedbackSettings_Tapped(object sender, EventArgs e)
        {
            IsFeedbackNotificationEnabled = !IsFeedbackNotificationEnabled;
            SetFeedbackImage();
        }

        private void SetFeedbackImage()
        {
            Img_Feedback.Source = IsFeedbackNotificationEnabled ? "Toggle_Switch_Check" : "Toggle_Switch_UnCheck";
        }

        private void ComplimentSettings_Tapped(object sender, EventArgs e)
        {
            IsComplimentNotificationEnabled = !IsComplimentNotificationEnabled;
            SetComplimentImage();
        }

        private void SetComplimentImage()
        {
            Img_Compliment.Source = IsComplimentNotificationEnabled ? "Toggle_Switch_Check" : "Toggle_Switch_UnCheck";
        }
        
        private async void ButtonConfirm_Clicked(object sender, EventArgs e)
        {
            DisplayActivityIndicator(Translations.Translations.LabelSending);
            // Nests both flags under "notifications", e.g. {"notifications":
            // {"push_compliment_enabled": true, "push_reviews_enabled": false}}.
            var patchBody = new System.Collections.Generic.Dictionary<
                string,
                System.Collections.Generic.Dictionary<
                    string, bool>>
            {
                {
                    "notifications",
                    new System.Collections.Generic.Dictionary<string, bool>
                    {
                        { "push_compliment_enabled", IsComplimentNotificationEnabled },
                        { "push_reviews_enabled", IsFeedbackNotificationEnabled },
                    }
                }
            };
            RequestResult result = await ServiceFactory.GetProfileService(
                profile.EnvironmentHost
            ).PatchRequest(patchBody);
            // Exact type match, so a subclass of Profile counts as failure; on failure the page
            // stays open and keeps the user's toggles.
            if (result.Success() && result.ResultData.GetType() == typeof(Models.Profile))
            {
                Models.Profile resultProfile = (Models.Profile)result.ResultData;
                // Takes the server's returned values rather than the local flags.
                profile.IsPushComplimentEnabled = resultProfile.IsPushComplimentEnabled;
                profile.IsPushReviewsEnabled = resultProfile.IsPushReviewsEnabled;
                // Saved before popping, so the page left behind sees the stored values.
                await Database.Instance().Update(profile);
                await Navigation.PopAsync();
            }
            // Reached on both the success and failure paths once the request returns.
            HideActivityIndicator();
        }
    }
}
