/*
 * Runs a three-slide onboarding carousel with a dot indicator and tappable left and right labels,
 * then replaces the app's main page when the user finishes or cancels. Position changes drive both
 * the dot highlighting and the label texts, while the tap handlers only move the carousel position
 * or call NavigateToNextPage.
 */
using System;
using BrireDor.Extensions;
using BrireDor.Screens.Feedback;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnBoardingPage : BasePage
    {
        /// <summary>
        /// Order matters: item index equals carousel position, which the handlers below hard-code
        /// as 0 to 2.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<OnBoardModel> onBoardModelList { get; set; }

        public OnBoardingPage()
        {
            InitializeComponent();
            onBoardModelList = new System.Collections.ObjectModel.ObservableCollection<OnBoardModel>();
            onBoardModelList.Add(new OnBoardModel(Translations.Translations.Label_askfeedback, Translations.Translations.Label_AskFeedback_Description, "Onboard_first_background", "Onboard_askfeedback", new Thickness(0, 0, 0, 20)));
            // Unlike the other two slides, this one gets an 80 top margin instead of a 20 bottom
            // margin.
            onBoardModelList.Add(new OnBoardModel(Translations.Translations.Label_GiveFeeback, Translations.Translations.Label_GiveFeedback_Description, "Onboard_second_background", "Onboard_givefeedback", new Thickness(0, 80, 0, 0)));
            onBoardModelList.Add(new OnBoardModel(Translations.Translations.Label_share, Translations.Translations.Label_SharePortfolio_Description, "Onboard_third_background", "Onboard_portfolio", new Thickness(0, 0, 0, 20)));
            OnBoardCarouselView.ItemsSource = onBoardModelList;
            OnBoardCarouselView.PositionChanged += OnBoardCarouselViewPositionChanged;
            CancelButton.Clicked += CancelButton_Clicked;

        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            // Cancelling ends onboarding the same way as tapping the right label on the last
            // slide.
            NavigateToNextPage();
        }

        private void OnBoardCarouselViewPositionChanged(object sender, PositionChangedEventArgs e)
        {
            int positionIndex = e.CurrentPosition;
            // Every dot is reset to gray before the current one is highlighted, so dotsLayout
            // children must match the slides one to one and in order.
            foreach (Image child in dotsLayout.Children)
            {
                child.Source = "circular_dot_gray";
            }

            ((Image)dotsLayout.Children[positionIndex]).Source = "circular_dot_selected";

            // There is no default case, so any position other than 0 to 2 leaves the label texts
            // unchanged.
            switch (positionIndex)
            {
                case 0:
                    LeftLabel.Text = string.Empty;
                    RightLabel.Text = Translations.Translations.ButtonNext;
                    break;
                case 1:
                    LeftLabel.Text = Translations.Translations.Label_Previous;
                    RightLabel.Text = Translations.Translations.ButtonNext;
                    break;
                case 2:
                    LeftLabel.Text = Translations.Translations.Label_Skip;
                    RightLabel.Text = Translations.Translations.Label_start;
                    break;
            }
        }

        void RightLabel_Tapped(System.Object sender, System.EventArgs e)
        {
            // Index 2 is the last slide: at position 1 a tap moves to 2, and at 2 it leaves
            // onboarding.
            if (OnBoardCarouselView.Position < 2)
            {
                OnBoardCarouselView.Position = OnBoardCarouselView.Position + 1;
            }
            else
            {
                NavigateToNextPage();
            }
        }

        void LeftLabel_Tapped(System.Object sender, System.EventArgs e)
        {
            // At position 0 a tap does nothing.
            if (OnBoardCarouselView.Position > 0)
            {
                OnBoardCarouselView.Position = OnBoardCarouselView.Position - 1;
            }
        }

        void NavigateToNextPage()
        {
            // On Android the push notification page is skipped. Elsewhere it is shown when the
            // stored flag is missing or true, and skipped only when it is stored as false.
            if(Device.RuntimePlatform == Device.Android)
            {
                Application.Current.MainPage = new NavigationPage(new FeedbackOverview(""));
            }
            else if (!Application.Current.Properties.ContainsKey("IsToShowOnBoardPushNotification")
                     || (bool)Application.Current.Properties["IsToShowOnBoardPushNotification"])
            {
                Application.Current.MainPage = new OnBoardPushNotificationPage();
            }
            else
            {
                Application.Current.MainPage = new NavigationPage(new FeedbackOverview(""));
            }
        }
    }
}
