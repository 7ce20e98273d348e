/*
 * Shows two lists of overview items in one list view, received and outgoing, and switches between
 * them with the top tabs. It also drives a plus-button menu that expands into four shortcut icons.
 * On appearing, or when connectivity returns, it either handles a pending push or app-link payload
 * or reloads data, and after the first load it reloads at most once a minute. LoadData checks the
 * profile first, then fills both collections and the messages list in parallel, and finally shows
 * the collection that currentActiveTab selects. The menu state lives in isAnimating and
 * isTodoCloseAnimations, which the tap handler sets around the open and close animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using BrireDor.Extensions;
using BrireDor.Helpers;
using BrireDor.Models;
using BrireDor.Screens.Compliments;
using BrireDor.Screens.FeedbackRequest;
using BrireDor.Screens.Messages;
using BrireDor.Screens.Portfolio;
using BrireDor.Screens.Profile;
using BrireDor.Services;
using BrireDor.Services.DataProviders;
using BrireDor.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrireDor.Models.Response;

namespace BrireDor.Screens.Feedback
{
    public partial class FeedbackOverview : BasePage
    {
        /// <summary>
        /// Each read builds a new Command. Pull-to-refresh calls LoadData(false), so the list's
        /// refresh spinner stays on until loading finishes.
        /// </summary>
        public ICommand RefreshCommand => new Command(() => LoadData(false));

        /// <summary>
        /// Both collections live as long as the page and are refilled through SetRange. The list
        /// view is pointed at one or the other rather than rebuilt.
        /// </summary>
        private OverviewListItemCollection ReceivedOverviewList = new OverviewListItemCollection();
        private OverviewListItemCollection OutgoingOverviewList = new OverviewListItemCollection();
        /// <summary>
        /// In this file currentActiveTab only ever takes these two values, and tab checks are plain
        /// string equality.
        /// </summary>
        public const string RECEIVED_LIST = "Received";
        public const string OUTGOING_LIST = "Outgoing";
        public string currentActiveTab = RECEIVED_LIST;

        /// <summary>
        /// Payload from a push notification or app link. OnAppearing handles it once and then
        /// clears it, so a later appearance loads data normally.
        /// </summary>
        private string pushNotificationData;
        /// <summary>
        /// Null until the first successful load. CheckForLoadData uses it to choose between a
        /// visible load, a silent refresh, or nothing.
        /// </summary>
        private DateTime? lastUpdatedTime;
        /// <summary>
        /// Set by a loader when all of its sources return null.
        /// </summary>
        private EmptyStateType ErrorMessageType;

        public FeedbackOverview(string pushNotificationData = "")
        {
            InitializeComponent();
            this.pushNotificationData = pushNotificationData;
            OverviewListView.ItemTapped += ListView_ItemTapped;
            OverviewListView.RefreshCommand = RefreshCommand;
            // Starts on the received collection, which matches the default value of
            // currentActiveTab.
            OverviewListView.ItemsSource = ReceivedOverviewList;
            // Hides the menu layers and moves the icons onto the plus button, so the menu starts
            // closed.
            SetIntialAnimationView();
        }

        /// <summary>
        /// isAnimating blocks a second tap while an animation runs. isTodoCloseAnimations records
        /// whether the menu is open, so the next tap closes it.
        /// </summary>
        bool isAnimating = false;
        bool isTodoCloseAnimations = false;
        uint animDuration = 300;
        uint animCloseDuartion = 150;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // While push navigation is running, the page neither loads nor handles payloads.
            if (!IsPushNavigationRunning)
            {
                // An app-link string takes precedence over the constructor payload. The global is
                // cleared so the link is handled only once.
                if (!string.IsNullOrEmpty(GlobalHelpers.AppLinkString))
                {
                    pushNotificationData = GlobalHelpers.AppLinkString;
                    GlobalHelpers.AppLinkString = null;
                }
                if (string.IsNullOrEmpty(pushNotificationData))
                {
                    CheckForLoadData();
                }
                else
                {
                    SetPushNoticationData(pushNotificationData);
                    // Clearing the payload after handling stops it from being processed again on
                    // the next appearance.
                    pushNotificationData = string.Empty;
                }
            }
            ServiceFactory.TrackingEventService("dashboard").PostRequest(new TrackEventRequest<string>("app"));
        }

        protected override void OnConnectivityRestored()
        {
            base.OnConnectivityRestored();
            CheckForLoadData();
        }

        private void CheckForLoadData()
        {
            // Example: with the last load at 10:00:00, appearing at 10:01:30 gives 1.5 minutes, so
            // a silent refresh runs. At 10:00:40 (about 0.67 minutes) nothing happens, and exactly
            // one minute also does nothing because the test is strictly greater.
            if (lastUpdatedTime != null && (DateTime.Now - lastUpdatedTime.Value).TotalMinutes > 1)
            {
                 LoadData(true);
            }else if(lastUpdatedTime == null)
            {
                // Only the first load shows the refresh indicator. Later loads are silent, so the
                // list does not flash.
                LoadData(false);
            }
        }

        /// <summary>
        /// Because this is async void, callers cannot await it and do not receive its exceptions.
        /// Commands and lifecycle hooks start it and continue without waiting.
        /// </summary>
        public async void LoadData(bool isSilentRefresh = false)
        {
            if (!isSilentRefresh)
                OverviewListView.IsRefreshing = true;
             
            // The profile request works as a session check. Any non-OK status logs the user out
            // instead of loading the lists.
            var profileResponse = await ServiceFactory.GetProfileService(Models.Profile.Current().EnvironmentHost).GetRequest();
            if (profileResponse.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // The three loaders run concurrently. Each writes only its own collection or view,
                // except that both overview loaders may set ErrorMessageType.
                await Task.WhenAll(LoadReceivedOverviewList(), LoadOutgoingOverviewList(), LoadMessagesList());
                // Refreshing is switched off before SetItemsSource, because that method only
                // updates empty-state visibility when the list is not refreshing.
                OverviewListView.IsRefreshing = false;

                // Recorded only after a successful profile check, so a failed check leaves the
                // one-minute timer unchanged.
                lastUpdatedTime = DateTime.Now;
                if (currentActiveTab == RECEIVED_LIST)
                {
                    SetItemsSource(ReceivedOverviewList);
                }
                else
                {
                    SetItemsSource(OutgoingOverviewList);
                }
            }
            else
            {
                await ((App)Application.Current).LogoutAsync();
            }
        }

        private async Task LoadReceivedOverviewList()
        {
            // Both requests start before either is awaited, so they run in parallel. Reading
            // .Result after WhenAll does not block, because both tasks are already complete.
            Task<List<Models.Feedback>> receivedFeedbackTask = new ReceivedFeedbackDataProvider().GetAll();
            Task<List<Compliment>> complimentsTask = new ReceivedComplimentDataProvider().GetAll();
            await Task.WhenAll(receivedFeedbackTask, complimentsTask);

            var receivedFeedbackResult = receivedFeedbackTask.Result;
            var complimentsResult = complimentsTask.Result;

            // The error type is set, and the collection left untouched, only when both sources
            // return null. If one source returns data, its items still appear.
            if (receivedFeedbackResult == null && complimentsResult == null)
            {
                ErrorMessageType = EmptyStateType.ReceivedOverview;
                
                return;
            }
            // Feedback items are appended first, then compliments. Nothing here sorts them.
            var collectionItemsList = new List<ListViewItem<OverviewItem>>();
            if (receivedFeedbackResult != null)
            {
                foreach (var item in receivedFeedbackResult)
                {
                    collectionItemsList.Add(ListViewItem<OverviewItem>.FromFeedback(item, OverviewType.FeedbackReceived));
                }
            }
            if (complimentsResult != null)
            {
                foreach (var item in complimentsResult)
                {
                    collectionItemsList.Add(ListViewItem<OverviewItem>.FromCompliment(item, OverviewType.ComplimentReceived));
                }
            }
            // The combined list is handed to the received collection in one call, after every item
            // has been built.
            ReceivedOverviewList.SetRange(collectionItemsList);
        }

        private async Task LoadOutgoingOverviewList()
        {
            // The three outgoing sources are fetched in parallel, following the same pattern as
            // the received list.
            Task<List<Request>> requestedFeedbackTask = new RequestedFeedbackDataProvider().GetAll();
            Task<List<FeedbackGiven>> feedbackGivenTask = new FeedbackGivenDataProvider().GetAll();
            Task<List<Compliment>> complimentGivenTask = new ComplimentsGivenDataProvider().GetAll();
            await Task.WhenAll(requestedFeedbackTask, feedbackGivenTask, complimentGivenTask);

            var requestedFeedbackResult = requestedFeedbackTask.Result;
            var feedbackGivenResult = feedbackGivenTask.Result;
            var complimentGivenResult = complimentGivenTask.Result;

            // Partial results are kept here too: if only one or two sources return null, the items
            // from the rest are still shown.
            if (requestedFeedbackResult == null && feedbackGivenResult == null && complimentGivenResult == null)
            {
                ErrorMessageType = EmptyStateType.OutgoingOverview;
                return;
            }
            var collectionItemsList = new List<ListViewItem<OverviewItem>>();
            if (requestedFeedbackResult != null)
            {
                foreach (var item in requestedFeedbackResult)
                {
                    collectionItemsList.Add(ListViewItem<OverviewItem>.FromRequest(item, OverviewType.FeedbackRequested));
                }
            }
            if (feedbackGivenResult != null)
            {
                foreach (var item in feedbackGivenResult)
                {
                    collectionItemsList.Add(ListViewItem<OverviewItem>.FromFeedbackGiven(item, OverviewType.FeedbackGiven));
                }
            }
            if (complimentGivenResult != null)
            {
                foreach (var item in complimentGivenResult)
                {
                    collectionItemsList.Add(ListViewItem<OverviewItem>.FromCompliment(item, OverviewType.ComplimentGiven));
                }
            }
            OutgoingOverviewList.SetRange(collectionItemsList);
        }

        private async Task LoadMessagesList()
        {
            // The messages go to the messages overview. Any message at all turns on the message
            // indicator in the bottom tab bar.
            var messagesListResult = await new MessagesDataProvider().GetAll();
            var collectionItemsList = new List<ListViewItem<Message>>();

            foreach (var item in messagesListResult)
            {
                collectionItemsList.Add(ListViewItem<Message>.FromMessage(item));
            }
            MessagesOverview.MessagesList = collectionItemsList;
            BottomTabBar.SetTabberMessageIcon(collectionItemsList.Count > 0 ? true : false);
        }

        private void ReceivedTab_Tapped(object sender, EventArgs e)
        {
            SetTabsView(RECEIVED_LIST);
        }

        private void OugoingTab_Tapped(object sender, EventArgs e)
        {
            SetTabsView(OUTGOING_LIST);
        }

        /// <summary>
        /// Tapping the already active tab does nothing, so colours and the items source are only
        /// reset on a real change.
        /// </summary>
        public void SetTabsView(string TabsName)
        {
            if (currentActiveTab != TabsName)
            {
                currentActiveTab = TabsName;
                SetTopTabsView();
            }
        }

        /// <summary>
        /// Highlights the active tab's bar and label in the primary colour and greys the other
        /// label. It also sets the empty-state type to match and swaps the list's items source.
        /// </summary>
        private void SetTopTabsView()
        {
            if (currentActiveTab == RECEIVED_LIST)
            {
                ReceivedBar.Color = (Xamarin.Forms.Color)Application.Current.Resources["ColorPrimary"];
                OutgoingBar.Color = Xamarin.Forms.Color.Transparent;
                ReceivedTabLabel.TextColor = (Xamarin.Forms.Color)Application.Current.Resources["ColorPrimary"];
                OutgoingLabel.TextColor = (Xamarin.Forms.Color)Application.Current.Resources["ColorTextSecondary"];
                EmptyStateView.Type = EmptyStateType.ReceivedOverview;
                SetItemsSource(ReceivedOverviewList);
                
            }
            else
            {
                ReceivedBar.Color = Xamarin.Forms.Color.Transparent;
                OutgoingBar.Color = (Xamarin.Forms.Color)Application.Current.Resources["ColorPrimary"];
                ReceivedTabLabel.TextColor = (Xamarin.Forms.Color)Application.Current.Resources["ColorTextSecondary"];
                OutgoingLabel.TextColor = (Xamarin.Forms.Color)Application.Current.Resources["ColorPrimary"];
                EmptyStateView.Type = EmptyStateType.OutgoingOverview;
                SetItemsSource(OutgoingOverviewList);
            }
        }

        /// <summary>
        /// Example: an empty collection while not refreshing hides the list and shows the empty
        /// state, while three items do the reverse. During a refresh, visibility is left as it is;
        /// LoadData calls this again once refreshing ends.
        /// </summary>
        private void SetItemsSource(ICollection itemsCollection)
        {
            OverviewListView.ItemsSource = itemsCollection;
            if (!OverviewListView.IsRefreshing)
            {
                EmptyStateView.IsVisible = itemsCollection.Count <= 0;
                OverviewListView.IsVisible = itemsCollection.Count > 0;
            }
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection lets the same row be tapped again and removes any lingering
            // highlight.
            OverviewListView.SelectedItem = null;
            if (e.Item is ListViewItem<OverviewItem> ListItem)
            {
                // Only received feedback and received compliments open a detail page. Tapping any
                // outgoing item type does nothing.
                switch (ListItem.OverviewType)
                {
                    case OverviewType.ComplimentReceived:
                        Navigation.PushAsync(new ComplimentDetail((Compliment)ListItem.Model));
                        break;
                    case OverviewType.FeedbackReceived:
                        Navigation.PushAsync(new FeedbackDetail((Models.Feedback)ListItem.Model));
                        break;
                    default: return;
                }
            }
        }

        void Profile_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Settings());
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)

        {

            // Taps that arrive during a running animation are dropped, not queued.
            if (!isAnimating)

            {

                isAnimating = true;

                if (isTodoCloseAnimations)

                {

                    //close animation

                    await CloseMenuAnimations();

                    isTodoCloseAnimations = false;

                }

                else

                {
                    //open animation

                    await OpenMenuAnimations();

                    isTodoCloseAnimations = true;
                }

                isAnimating = false;
            }

        }

        private async Task CloseMenuAnimations()

        {
            // The open flag is reset here as well as in the tap handler, because the icon handlers
            // close the menu without going through the toggle.
            isTodoCloseAnimations = false;
            // Hides the layers and snaps the icons back first. The visible part of closing is then
            // only the plus button shrinking and its image rotating back.
            SetIntialAnimationView();

            await Task.WhenAll(

                            PlusLayout.ScaleTo(1, animCloseDuartion, Easing.Linear),
                            PlusImage.RotateTo(0, animCloseDuartion, Easing.Linear)


              );

        }

        private async Task OpenMenuAnimations()

        {
            // The layers are made visible with the overlay and labels at zero opacity, so they can
            // animate in together.
            isAnimating = true;
            BottomTransperentLayout.IsVisible = true;
            UpperTransperentLayout.IsVisible = true;
         
            LeftImageLayout.IsVisible = true;
            RightImageLayout.IsVisible = true;
            CenterImageLayout.IsVisible = true;
            TransperentLayout.IsVisible = true;
            PortfolioImageLayout.IsVisible = true;

            TransperentLayout.Opacity = 0;
            RightLabel.Opacity = 0;
            CentrelLabel.Opacity = 0;
            LeftLabel.Opacity = 0;
            PortfolioLabel.Opacity = 0;
            
            // The plus button scales 8x and its image turns 45 degrees. At the same time the icons
            // slide from their offset to translation 0,0, their laid-out positions, and the
            // overlay fades in over 200 ms (300 minus 100).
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

                               TransperentLayout.FadeTo(1, animDuration-100, Easing.CubicOut)


                             
                             );
             // After the main animation, the labels fade in one after another at 50 ms each.
             await LeftLabel.FadeTo(1, 50);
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

        /// <summary>
        /// Offsetting each icon by the distance between centres puts it on top of the plus button,
        /// and the open animation then slides it out to its own position. Example: a plus centre X
        /// of 200 and an icon centre X of 80 give TranslationX 120.
        /// </summary>
        private void MoveIconViewsIntial()

        {
            LeftImageLayout.TranslationX = (PlusLayout.Bounds.Center.X - LeftImageLayout.Bounds.Center.X);
            LeftImageLayout.TranslationY = (PlusLayout.Bounds.Center.Y - LeftImageLayout.Bounds.Center.Y);

            RightImageLayout.TranslationX = (PlusLayout.Bounds.Center.X - RightImageLayout.Bounds.Center.X);
            RightImageLayout.TranslationY = (PlusLayout.Bounds.Center.Y - RightImageLayout.Bounds.Center.Y);

            CenterImageLayout.TranslationX = (PlusLayout.Bounds.Center.X - CenterImageLayout.Bounds.Center.X);
            CenterImageLayout.TranslationY = (PlusLayout.Bounds.Center.Y - CenterImageLayout.Bounds.Center.Y);

            PortfolioImageLayout.TranslationX = (PlusLayout.Bounds.Center.X - PortfolioImageLayout.Bounds.Center.X);
            PortfolioImageLayout.TranslationY = (PlusLayout.Bounds.Center.Y - PortfolioImageLayout.Bounds.Center.Y);

        }

        /// <summary>
        /// The request page opens only when connected. Otherwise the tap just closes the menu.
        /// </summary>
        private async void CenterImageLayout_Tapped(object sender, EventArgs e)
        {
            {
                if (InternetConnectionAvailable)
                {
                    await Navigation.PushModalAsync(new NavigationPage(new RequestFeedback()));
                }
                CloseMenuAnimations();
            }
        }

        private async void RightImageLayout_Tapped(object sender, EventArgs e)
        {
            if (InternetConnectionAvailable)
                {
                    // The right and left icons open the same compliment page and differ only in
                    // the boolean they pass.
                    await Navigation.PushModalAsync(new NavigationPage(new HandoutCompliment(true)));
                }
                CloseMenuAnimations();
            
        }
        private async void LeftImageLayout_Tapped(object sender, EventArgs e)
        {
            if (InternetConnectionAvailable)
                {
                    await Navigation.PushModalAsync(new NavigationPage(new HandoutCompliment(false)));
                }
                CloseMenuAnimations();
        }
        private async void PortfolioImageLayout_Tapped(object sender, EventArgs e)
        {
            
                // This icon fetches the portfolio before choosing a page. A null or empty list
                // opens the empty page, because null?.Count > 0 evaluates to false.
                var PortfolioList = await new PortfolioDataProvider().GetPortfolioItemsList();
                if (PortfolioList?.Count > 0)
                {
                    await Navigation.PushModalAsync(new NavigationPage(new PortfolioHomePage(PortfolioList)));
                }
                else
                {
                    await Navigation.PushModalAsync(new NavigationPage(new PortfolioEmptyPage()));
                }
                CloseMenuAnimations();
            
        }
    } 
}
