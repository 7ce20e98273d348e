/*
 * Shows one received compliment (sender avatar and name, quoted comment, date and an animated type
 * icon) and marks it read on the server when it is opened unread. The share button opens a bottom
 * sheet, and tapping outside it or on its close control hides it again. The sheet holds a
 * public-share toggle and a LinkedIn share. The toggle flips Compliment.IsPublic and its label
 * before the server call, and reverts both if the call returns an error message. The LinkedIn path
 * asks the user to confirm, runs authentication through LinkedInServices, and on success opens
 * LinkedInSuccessPage modally with the returned post id.
 */
using System;
using System.Threading.Tasks;
using BrireDor.Helpers;
using BrireDor.Models;
using BrireDor.Screens.Common;
using BrireDor.Services;
using BrireDor.Services.DependencyServices;
using BrireDor.Services.LinkedInServices;
using BrireDor.Translations;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.Compliments
{
	[XamlFilePath("Screens/Compliments/ComplimentDetail.xaml")]
	public partial class ComplimentDetail : BasePage
	{
        /// <summary>
        /// The compliment shown; the share toggle changes its IsPublic flag in place.
        /// </summary>
        public Compliment Compliment;
        /// <summary>
        /// Held in a field while a LinkedIn share runs; a new instance is created for each
        /// confirmed share.
        /// </summary>
        private LinkedInServices linkedInServices;

		public ComplimentDetail(Compliment compliment)
		{
			InitializeComponent();

            // Turns off the iOS safe-area inset so the layout can reach the screen edges; the
            // status bar is also hidden in SetStatusBarColor.
            On<iOS>().SetUseSafeArea(false);


            Compliment = compliment;
            ButtonBack.Clicked += ButtonBack_Clicked;
            ShareButton.Clicked += ShareButton_Clicked;
            ReactButton.Clicked += ReactButton_Clicked;

			// Null-conditional access leaves the avatar and name empty when no sender contact is
			// attached.
			FromImage.Source = compliment.FromContact?.AvatarURI;
			FromMailLabel.Text = compliment.FromContact?.Name;
			LabelComment.Text = "“" + compliment.Comment + "”";
			// A missing Created date gives an empty label instead of null.
			DateLabel.Text = compliment.Created?.ToString("dd MMM yyyy", System.Globalization.CultureInfo.CurrentUICulture) ?? "";

            // Each known type sets the white icon and writes a type name to the static
            // GlobalConstants.ComplimentImage; an unknown type sets neither, so the icon stays
            // blank and the previous static value remains.
            switch (compliment.Type)
			{
				case ComplimentType.Flowers:
					ImageComplimentType.Source = "Compliment_flowers_white";
                    GlobalConstants.ComplimentImage = "Flowers";

					break;
				case ComplimentType.ThumbsUp:
					ImageComplimentType.Source = "Compliment_thumbsup_white";
                    GlobalConstants.ComplimentImage = "ThumbsUp";

					break;
				case ComplimentType.Champagne:
					ImageComplimentType.Source = "Compliment_champagne_white";
                    GlobalConstants.ComplimentImage = "Champaigne";

					break;

				default:
                    break;
			}

            // Starting states for the animations: the sheet begins transparent, so
            // CloseBottomSheetView's opacity test fails until it is shown, and the icon starts
            // invisible at 1.5x so Animate can fade it in and shrink it to 1.
            BottomShareComplimentLayout.Opacity = 0.0;
            ImageComplimentType.Opacity = 0.0;
            ImageComplimentType.Scale = 1.5;

            // Only unread compliments trigger the mark-read request; the call is not awaited, so
            // the constructor continues while it runs.
            if (!Compliment.IsRead)
            {
                MarkComplimentAsRead();
            }

            // Sets the toggle image and label to the current IsPublic state before the page
            // appears.
            SetComplimentImageText();
		}



        /// <summary>
        /// Passes null as the first argument, together with the current compliment, to the reaction
        /// page.
        /// </summary>
        void ReactButton_Clicked(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new ReactFeedbackComplimentPage(null, Compliment));
        }
        void ShareButton_Clicked(object sender, System.EventArgs e)
        {
            ShowBottomSheetView();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Rechecked on every appearance, so a reaction set while another page was on top shows
            // up on return.
            ReactedLabel.IsVisible = Compliment.Reaction != null;
        
            // On later appearances the icon is already at full opacity and scale 1, so the
            // animation makes no visible change.
            Animate();
        }

        protected override void SetStatusBarColor()
        {
            // Hides the status bar entirely rather than setting a color for it.
            DependencyService.Get<IStatusBar>().HideStatusBar();
        }

        protected async void MarkComplimentAsRead()
        {
            // Posts with a null body; the response is not examined and the local IsRead flag is
            // not changed here.
            await ServiceFactory.GetComplimentsMarkReadService(Compliment).PostRequest(null);
        }

        void Animate()
        {
            // Waits 500 ms, then starts the 600 ms fade and the bounce-scale together; neither
            // animation is awaited.
            Task.Delay(500).ContinueWith((arg) =>
            {
                ImageComplimentType.FadeTo(1.0, 600, Easing.SpringOut);

                ImageComplimentType.ScaleTo(1, 600, Easing.BounceOut);
            });
        }
        void ShareComplimentEmptyLayout_Tapped(object sender, System.EventArgs e)
        {
            CloseBottomSheetView();
        }
        void CloseGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            CloseBottomSheetView();
        }
        public async void CloseBottomSheetView()
        {
            // Acts only when the sheet is effectively fully shown: opacity 1.0 gives 0 < 0.1 and
            // closes, while 0.0 or a half-faded 0.5 does nothing.
            if (Math.Abs(BottomShareComplimentLayout.Opacity - 1) < 0.1 )
            {
                // Slides the content down by its own height while fading the backdrop, both over
                // 250 ms; IsVisible is cleared only after both finish, so the hidden overlay stops
                // taking touches.
                await Task.WhenAll(BottomSheetDataLayout.TranslateTo(0, (uint)BottomSheetDataLayout.Bounds.Height, 250,
                                                                     Easing.Linear),
                                   BottomShareComplimentLayout.FadeTo(0.0, 250, Easing.Linear));
                BottomShareComplimentLayout.IsVisible = false;
            }
        }


        async void ShowBottomSheetView()
        {
            // Resets to transparent and moves the content one full height below its resting place
            // before revealing it, so the 250 ms slide-up and fade always start from the same
            // state.
            BottomShareComplimentLayout.Opacity = 0.0;
            BottomShareComplimentLayout.IsVisible = true;
            BottomSheetDataLayout.TranslationY = BottomSheetDataLayout.Bounds.Height;

            await Task.WhenAll(BottomSheetDataLayout.TranslateTo(0, 0, 250, Easing.Linear),
                               BottomShareComplimentLayout.FadeTo(1.0, 250, Easing.Linear));
        }

        async void ShareIcon_Tapped(object sender, System.EventArgs e)
        {
            DisplayActivityIndicator(BrireDor.Translations.Translations.LabelSending);

            // Optimistic update: the flag and toggle change first, and a non-empty ErrorMessage
            // shows a banner and restores the previous value.
            if (Compliment.IsPublic)
            {
                Compliment.IsPublic = false;
                SetComplimentImageText();

                var response = await ServiceFactory.GetComplimentUnShareService(Compliment.Id).PostRequest(null);

                if (!string.IsNullOrEmpty(response.ErrorMessage))
                {
                    DisplayErrorBanner(response.ErrorMessage);
                    Compliment.IsPublic = true;
                    SetComplimentImageText();
                }
            }
            else
            {
                Compliment.IsPublic = true;
                SetComplimentImageText();

                var response = await ServiceFactory.GetComplimentShareService(Compliment.Id).PostRequest(null);


                if (!string.IsNullOrEmpty(response.ErrorMessage))
                {
                    DisplayErrorBanner(response.ErrorMessage);
                    Compliment.IsPublic = false;
                    SetComplimentImageText();
                }


            }

            // Runs on both the success and error paths.
            HideActivityIndicator();
        }

        /// <summary>
        /// Public gives the check image and the shared label; otherwise the uncheck image and the
        /// share label are used. SharedImage is shown only while public.
        /// </summary>
        private void SetComplimentImageText()
        {
            if (Compliment.IsPublic)
            {
                ShareImage.Source = "Toggle_Switch_Check";
                shareLbl.Text = BrireDor.Translations.Translations.sharedLbl;
            }
            else
            {
                ShareImage.Source = "Toggle_Switch_UnCheck";
                shareLbl.Text = BrireDor.Translations.Translations.shareLbl;
            }

            SharedImage.IsVisible = Compliment.IsPublic;
        }

        async void LinkedIn_Tapped(object sender, System.EventArgs e)
        {
            // The sheet is closed before the confirmation alert; declining changes nothing else.
            CloseBottomSheetView();
            var answer = await DisplayAlert(Translations.Translations.Title_Alert_LinkedIn, Translations.Translations.Message_Alert_LinkedIn, Translations.Translations.Label_share, Translations.Translations.LogoutCancel);

            if (answer)
            {
                linkedInServices = new LinkedInServices(Compliment);
                // Lets the service show or hide the sharing indicator during authentication.
                linkedInServices.ShowLoader = LinkedInServices_ShowLoader;
                var response = await linkedInServices.LinkedInAuth();
                // Hides the indicator after authentication, whatever the outcome.
                LinkedInServices_ShowLoader(false);

                if (response.IsSuccess)
                {
                    // response.Result is passed on as the LinkedIn post id.
                    await Navigation.PushModalAsync(new LinkedInSuccessPage(Compliment, response.Result));
                }
                else
                {
                    await DisplayAlert(string.Empty, response.ErrorMessage, Translations.Translations.ButtonsOk);
                }

            }
        }

        /// <summary>
        /// True shows the sharing indicator text; false hides any indicator.
        /// </summary>
        private void LinkedInServices_ShowLoader(bool show)
        {
            if (show)
                DisplayActivityIndicator(Translations.Translations.Label_Sharing);
            else
                HideActivityIndicator();
        }
    }
}
