/*
 * Shows a list of messages and a floating plus menu that opens screens for feedback requests,
 * compliments and the portfolio. Each time the page appears, LoadData refills the static
 * MessagesList cache from MessagesDataProvider. It then copies that cache into the bound
 * collection, which drives the count badge, the empty state and the tab bar icon. Tapping a
 * message opens a single-question or questionnaire page, but only while the device reports a
 * connection. The menu switches between its open and closed animations, guarded by isAnimating,
 * and each menu item closes the menu once its navigation call returns.
 */
using Plugin.Connectivity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrireDor.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrireDor.Models;
using BrireDor.Services.DataProviders;
using BrireDor.Extensions;
using BrireDor.Screens.Compliments;
using BrireDor.Screens.Portfolio;
using BrireDor.Screens.Profile;
using BrireDor.Screens.FeedbackRequest;

namespace BrireDor.Screens.Messages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagesOverview : BasePage
    {
        /// <summary>
        /// ItemsSource is assigned this instance only once, in the constructor, so it must be
        /// refilled in place; assigning a new collection to the field would leave the ListView
        /// showing the old one.
        /// </summary>
        private ObservableRequestListViewItemCollection<Models.Message> RequestedFeedbackList = new ObservableRequestListViewItemCollection<Models.Message>();

        /// <summary>
        /// Static, so every MessagesOverview instance shares it, and a newly built page can show
        /// the previous load's items before its own load finishes.
        /// </summary>
        private static List<Models.ListViewItem<Models.Message>> _messagesList;
        public static List<Models.ListViewItem<Models.Message>> MessagesList
        {
            get => _messagesList;
            set
            {
                _messagesList = value;
                // A null list gives false, because null?.Count > 0 evaluates to false.
                Tabbar.IsMessagesExist = value?.Count > 0;
            }
        }

        /// <summary>
        /// isAnimating drops taps while an animation runs; isTodoCloseAnimations is true while the
        /// menu is open, so the next tap closes it.
        /// </summary>
        bool isAnimating;
        bool isTodoCloseAnimations;
        /// <summary>
        /// Durations are in milliseconds, as the Xamarin.Forms view animation methods take them.
        /// </summary>
        uint animDuration = 300;
        uint animCloseDuartion = 150;

        public MessagesOverview()
        {
            InitializeComponent();

            // Shows any cached messages at once, before OnAppearing triggers a fresh load.
            if(MessagesList != null)
            {
                RequestedFeedbackList.SetRange(MessagesList);
            }

            ListView.ItemTapped += ListView_ItemTapped;
            ListView.ItemsSource = RequestedFeedbackList;

            SetIntialAnimationView();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            LoadData();
        }

        /// <summary>
        /// Runs on every OnAppearing and shows the refresh spinner until the provider's result has
        /// been copied into both lists.
        /// </summary>
        private async void LoadData()
        {
            ListView.IsPullToRefreshEnabled = true;
            ListView.BeginRefresh();

            // The bound list is emptied before the await, so the ListView shows nothing until
            // GetAll returns.
            RequestedFeedbackList.Clear();

            var messageList = await new MessagesDataProvider().GetAll();

            if (MessagesList == null)
            {
                MessagesList = new List<Models.ListViewItem<Models.Message>>();
            }
            else
            {
                MessagesList.Clear();
            }
            foreach (var fr in messageList)
            {
                MessagesList.Add(Models.ListViewItem<Models.Message>.FromMessage(fr));
            }
            Tabbar.IsMessagesExist = MessagesList.Count > 0;
            RequestedFeedbackList.SetRange(MessagesList);
            BottomTabBar.SetTabberMessageIcon(RequestedFeedbackList?.Count > 0);
            SetListViewInfo(RequestedFeedbackList);

            // Pull-to-refresh is enabled only around this programmatic refresh and is switched off
            // afterwards.
            ListView.EndRefresh();
            ListView.IsPullToRefreshEnabled = false;
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection lets the same row be tapped again without it staying
            // highlighted.
            ListView.SelectedItem = null;

            // When the device is offline, the tap does nothing.
            if (CrossConnectivity.Current.IsConnected)
            {
                var feedbackRequest = e.Item as Models.ListViewItem<Models.Message>;
                if (feedbackRequest != null)
                {
                    // IsAdHoc selects SingleQuestionPage, otherwise QuestionnarieFeedbackPage;
                    // both receive the whole ListViewItem wrapper, and the push is not awaited.
                    if (feedbackRequest.Model.IsAdHoc)
                    {
                        this.Navigation.PushAsync(new SingleQuestionPage(feedbackRequest));
                    }
                    else
                    {
                        this.Navigation.PushAsync(new QuestionnarieFeedbackPage(feedbackRequest));
                    }
                    return;
                }
            }
        }

        private void SetListViewInfo(ICollection itemsSource)
        {
            // One boolean sets the label, frame and list visibility together; a null or empty
            // source hides them all and shows EmptyStateView instead.
            MessagesCountLabel.IsVisible = MessagesCountFrame.IsVisible = ListView.IsVisible = itemsSource?.Count > 0;
            EmptyStateView.IsVisible = !ListView.IsVisible;

            // For example, three items set the label text to "3".
            if (itemsSource?.Count > 0)
            {
                MessagesCountLabel.Text = itemsSource.Count.ToString();
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (isAnimating)
            {
                return;
            }

            isAnimating = true;

            // Toggle: the first tap opens the menu and sets the flag to true; the next tap closes
            // it and sets the flag back to false.
            if (isTodoCloseAnimations)
            {
                await CloseMenuAnimations();
                isTodoCloseAnimations = false;
            }
            else
            {
                await OpenMenuAnimations();
                isTodoCloseAnimations = true;
            }

            isAnimating = false;
           
        }

        private async Task CloseMenuAnimations()
        {
            // Resets the flag here so that menu item handlers, which call this directly, leave the
            // next plus tap to open the menu.
            isTodoCloseAnimations = false;
            // The overlays and icons are hidden immediately, while the plus button is still
            // shrinking back to scale 1.
            SetIntialAnimationView();

            await Task.WhenAll(
                PlusLayout.ScaleTo(1, animCloseDuartion, Easing.Linear),
                PlusImage.RotateTo(0, animCloseDuartion, Easing.Linear)
            );
        }

        private async Task OpenMenuAnimations()
        {
            // The toggle handler clears this flag after the await completes.
            isAnimating = true;

            BottomTransperentLayout.IsVisible = true;
            UpperTransperentLayout.IsVisible = true;
            LeftImageLayout.IsVisible = true;
            RightImageLayout.IsVisible = true;
            CenterImageLayout.IsVisible = true;
            TransperentLayout.IsVisible = true;
            PortfolioImageLayout.IsVisible = true;

            // The overlay and labels start fully transparent so they can fade in.
            TransperentLayout.Opacity = 0;
            RightLabel.Opacity = 0;
            CentrelLabel.Opacity = 0;
            LeftLabel.Opacity = 0;
            PortfolioLabel.Opacity = 0;

            // Every animation runs at once: the plus layout grows eightfold and its image turns 45
            // degrees, while the icons slide from their offsets back to translation 0.
            // TransperentLayout fades in over 200 ms (300 minus 100).
            await Task.WhenAll(

                PlusLayout.ScaleTo(8, animDuration, Easing.CubicOut),
                PlusImage.RotateTo(45, animDuration, Easing.CubicOut),

                LeftImageLayout.TranslateTo(0, 0, animDuration, Easing.CubicOut),
                RightImageLayout.TranslateTo(0, 0, animDuration, Easing.CubicOut),
                CenterImageLayout.TranslateTo(0, 0, animDuration, Easing.CubicOut),
                PortfolioImageLayout.TranslateTo(0, 0, animDuration, Easing.CubicOut),

                BottomTransperentLayout.ScaleTo(1.5, animDuration, Easing.CubicOut),
                BottomTransperentLayout.RotateTo(45, animDuration, Easing.CubicOut),
                UpperTransperentLayout.RotateTo(45, animDuration, Easing.CubicOut),
                UpperTransperentLayout.ScaleTo(1.5, animDuration, Easing.CubicOut),
                TransperentLayout.FadeTo(1, animDuration - 100, Easing.CubicOut)
            );

            //show labels after animations
            await LeftLabel.FadeTo(1, 50);
            // The labels fade in one after another, 50 ms each, so about 200 ms after the main
            // animation.
            await CentrelLabel.FadeTo(1, 50);
            await RightLabel.FadeTo(1, 50);
            await PortfolioLabel.FadeTo(1, 50);
        }

        private void SetIntialAnimationView()
        {
            MoveIconViewsIntial();

            TransperentLayout.IsVisible = false;
            BottomTransperentLayout.IsVisible = false;
            UpperTransperentLayout.IsVisible = false;
            LeftImageLayout.IsVisible = false;
            RightImageLayout.IsVisible = false;
            CenterImageLayout.IsVisible = false;
            PortfolioImageLayout.IsVisible = false;
        }

        private void MoveIconViewsIntial()
        {
            // Each offset is the difference between the two centres, which places the icon over
            // the plus button's centre. For example, a plus centre X of 200 and an icon centre X
            // of 80 give TranslationX 120; opening then translates it back to 0.
            LeftImageLayout.TranslationX = PlusLayout.Bounds.Center.X - LeftImageLayout.Bounds.Center.X;
            LeftImageLayout.TranslationY = PlusLayout.Bounds.Center.Y - LeftImageLayout.Bounds.Center.Y;

            RightImageLayout.TranslationX = PlusLayout.Bounds.Center.X - RightImageLayout.Bounds.Center.X;
            RightImageLayout.TranslationY = PlusLayout.Bounds.Center.Y - RightImageLayout.Bounds.Center.Y;

            CenterImageLayout.TranslationX = PlusLayout.Bounds.Center.X - CenterImageLayout.Bounds.Center.X;
            CenterImageLayout.TranslationY = PlusLayout.Bounds.Center.Y - CenterImageLayout.Bounds.Center.Y;

            PortfolioImageLayout.TranslationY = PlusLayout.Bounds.Center.Y - PortfolioImageLayout.Bounds.Center.Y;
            PortfolioImageLayout.TranslationX = PlusLayout.Bounds.Center.X - PortfolioImageLayout.Bounds.Center.X;
        }

        private async void CenterImageLayout_Tapped(object sender, EventArgs e)
        {
            // The request screen is pushed only when InternetConnectionAvailable is true, but the
            // menu closes in either case.
            if (InternetConnectionAvailable)
            {
                await Navigation.PushModalAsync(new NavigationPage(new RequestFeedback()));
            }

            // CloseMenuAnimations is not awaited, so isAnimating is not set while it runs.
            CloseMenuAnimations();
        }

        private async void RightImageLayout_Tapped(object sender, EventArgs e)
        {
            // There is no connectivity check here; this handler differs from
            // LeftImageLayout_Tapped only in passing true to HandoutCompliment.
            await Navigation.PushModalAsync(
                new NavigationPage(new HandoutCompliment(true)));

            CloseMenuAnimations();
        }

        private async void LeftImageLayout_Tapped(object sender, EventArgs e)
        {
             await Navigation.PushModalAsync(
                new NavigationPage(new HandoutCompliment(false)));

           CloseMenuAnimations();
        }

        private async void PortfolioImageLayout_Tapped(object sender, EventArgs e)
        {
            // The portfolio is fetched first: a non-empty list opens PortfolioHomePage with it,
            // and a null or empty list opens PortfolioEmptyPage.
            var list = await new PortfolioDataProvider().GetPortfolioItemsList();
            if (list?.Count > 0)
            {
                await Navigation.PushModalAsync(
                    new NavigationPage(new PortfolioHomePage(list)));
            }
            else
            {
                await Navigation.PushModalAsync(
                    new NavigationPage(new PortfolioEmptyPage()));
            }

            CloseMenuAnimations();
        }

        private void Profile_Tapped(object sender, EventArgs e)
        {
            // Settings is pushed onto the navigation stack rather than shown modally, and the plus
            // menu is left unchanged.
            Navigation.PushAsync(new Settings());
        }
    }
}
