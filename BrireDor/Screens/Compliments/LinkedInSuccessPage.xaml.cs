/*
 * Modal page shown after a successful LinkedIn share, with a LinkedIn-styled icon for the
 * compliment type. The stats and cancel buttons simply pop the modal. The LinkedIn button first
 * subscribes to App's OnSleep message and then asks the platform service to open the external app
 * with the stored post id. The modal therefore pops itself when that message arrives, and the
 * subscription is removed in OnDisappearing.
 */
using System;
using BrireDor.Helpers;
using BrireDor.Models;
using BrireDor.Services;
using BrireDor.Services.DependencyServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.Compliments
{
    [XamlFilePath("Screens/Compliments/LinkedInSuccessPage.xaml")]
    public partial class LinkedInSuccessPage : BasePage
    {
        private string linkedIn_post_id;

        public LinkedInSuccessPage(Compliment compliment, string post_id)
        {
            InitializeComponent();
            linkedIn_post_id = post_id;

            CancelButton.Clicked += Canecel_Clicked;
            LabelStatAtBriredor.Clicked += LabelStatAtBriredor_Clicked;
            GoToLinkedInButton.Clicked += LinkedIn_Clicked;

            // An unknown type leaves the icon unset.
            switch (compliment.Type)
            {
                case ComplimentType.Flowers:
                    ImageComplimentType.Source = "linkedin_flowers";
                    break;
                case ComplimentType.ThumbsUp:
                    ImageComplimentType.Source = "linkedin_thumbsup";
                    break;
                case ComplimentType.Champagne:
                    ImageComplimentType.Source = "linkedin_champange";
                    break;

                default:
                    break;
            }
        }

        void LabelStatAtBriredor_Clicked(object sender, EventArgs e)
        {
			Navigation.PopModalAsync();
        }

        protected override void SetStatusBarColor()
        {
            // Reads the ColorLinkedInBackground resource; the cast needs the key to exist and to
            // hold a Color.
            DependencyService.Get<IStatusBar>().SetStatusBar(
                (Color)Application.Current.Resources["ColorLinkedInBackground"]);
        }


        public void Canecel_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        public void LinkedIn_Clicked(object sender, EventArgs e)
        {

            // The handler moves the pop onto the main thread and logs any exception thrown
            // synchronously by the call.
            MessagingCenter.Subscribe<App, bool>(this, "OnSleep", (arg1, arg2) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        Navigation.PopModalAsync();
                    }
                    catch (Exception ex)
                    {
                        BrireDorErrorLogging.Write(ex);
                    }
                });
            });

            DependencyService.Get<ILinkedInPlatformService>().OpenExternalApp(linkedIn_post_id);


        }

        protected override void OnDisappearing()
        {
            // Removing the subscription here stops a later OnSleep from popping a page that is no
            // longer shown.
            MessagingCenter.Unsubscribe<App, bool>(this, "OnSleep");
            base.OnDisappearing();
        }
    }
}
