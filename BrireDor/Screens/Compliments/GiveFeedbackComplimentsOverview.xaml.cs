/*
 * Shows two switchable lists on one page: compliments received and feedback given. Each time the
 * page appears or connectivity returns, both lists are fetched in parallel from their data
 * providers and converted into list items. Only the list for `currentActiveTab` is bound to the
 * shared `ListView`. The tab handlers change `currentActiveTab` and let `SetTopTabsView` restyle
 * the tabs and rebind the list. `isListDataLoading` blocks every rebind while a fetch is running,
 * so a tab switch during loading only restyles the tabs until the fetch finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrireDor.Extensions;
using BrireDor.Models;
using BrireDor.Services.DataProviders;
using BrireDor.Translations;
using BrireDor.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.Compliments
{
	public partial class GiveFeedbackComplimentsOverview : BasePage
	{
        #region Variables

        /// <summary>
        /// Null until the first successful fetch; a null provider result leaves the previous list
        /// in place.
        /// </summary>
        ObservableComplimentListViewItemCollection complimentList;
        ObservableRequestListViewItemCollection<FeedbackGiven> feedbackList;
		
		public const string COMPLIMENT = "ComplimentsTab";
        public const string GIVE_FEEDBACK = "GiveFeedbackTab";
		/// <summary>
		/// The page starts on the compliments tab; the value is only ever compared against the two
		/// constants above.
		/// </summary>
		public string currentActiveTab = GiveFeedbackComplimentsOverview.COMPLIMENT;
        /// <summary>
        /// While true, `SetListViewItemSource` ignores calls, so the list cannot be rebound to
        /// half-built data.
        /// </summary>
        public bool isListDataLoading = false;

        #endregion

        #region Constructor

        public GiveFeedbackComplimentsOverview()
        {
            InitializeComponent();
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Reloads on every appearance, so returning from a detail or modal page refreshes both
        /// lists.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            LoadCompliments();
        }

        #endregion

        #region Internet Available

        protected override void OnConnectivityRestored()
        {
            base.OnConnectivityRestored();
            LoadCompliments();
        }

        #endregion

        #region Load Compliments

        private async void LoadCompliments()
        {
            ShowLoader();

            var givenfeedbackTask = new FeedbackGivenDataProvider().GetAll();
            var complimentsTask = new ReceivedComplimentDataProvider().GetAll();
            // Both requests run at the same time; the page waits for the slower one before
            // building either list.
            await System.Threading.Tasks.Task.WhenAll(givenfeedbackTask, complimentsTask);

            LoadComplimentData(complimentsTask.Result);
            LoadGivenFeedbackData(givenfeedbackTask.Result);

            // The loader must be dismissed before binding, because `SetListViewItemSource` returns
            // immediately while `isListDataLoading` is still true.
            DismissLoader();

            if (currentActiveTab != GiveFeedbackComplimentsOverview.COMPLIMENT)
            {
                SetListViewItemSource(feedbackList, true);
            }
            else
            {
                SetListViewItemSource(complimentList, false);
            }
        }

        private void ShowLoader()
        {
            isListDataLoading = true;
            // Pull-to-refresh is switched on only so `BeginRefresh` can show the refresh
            // indicator; `DismissLoader` switches it off again.
            ListView.IsPullToRefreshEnabled = true;
            ListView.BeginRefresh();
        }

        private void DismissLoader()
        {
            isListDataLoading = false;
            ListView.EndRefresh();
            ListView.IsPullToRefreshEnabled = false;
        }

        private void LoadComplimentData(List<Compliment> compliments)
        {
            if (compliments == null)
                return;
            
            complimentList = new ObservableComplimentListViewItemCollection();
            List<ListViewItem<Compliment>> items = new List<ListViewItem<Compliment>>();
            // A sender without a contact gets an empty title and the `"Avatar_email"` image.
            foreach (var compliment in compliments)
                items.Add(new ListViewItem<Compliment>(compliment) { Title = compliment.FromContact?.Name ?? "", Subtitle = compliment.Comment, ImageURL = compliment.FromContact?.AvatarURI ?? "Avatar_email", Date = compliment.Created });

            complimentList.SetRange(items);
        }

        private void LoadGivenFeedbackData(List<FeedbackGiven> givenFeedback)
        {
            if (givenFeedback == null)
                return;

            feedbackList = new ObservableRequestListViewItemCollection<FeedbackGiven>();
            List<ListViewItem<FeedbackGiven>> items = new List<ListViewItem<FeedbackGiven>>();
            // When no reviewee contact is present, the title falls back to the reviewee's email
            // address.
            foreach (var feedback in givenFeedback)
                items.Add(new ListViewItem<FeedbackGiven>(feedback) { Title = feedback.Reviewee?.Name ?? feedback.RevieweeEmail, Subtitle = Translations.Translations.Label_HasReceivedFeedback, ImageURL = feedback.Reviewee?.AvatarURI ?? "Avatar_email", Date = feedback.Created });

            feedbackList.SetRange(items);
        }

        #endregion

        #region Set views

        /// <summary>
        /// Highlights the active tab and greys out the other, adapts the action button and the
        /// empty-state type, then binds that tab's list.
        /// </summary>
        void SetTopTabsView()
        {
            if (currentActiveTab == GiveFeedbackComplimentsOverview.COMPLIMENT)
            {
                ComplimentBar.Color = (Color)Application.Current.Resources["ColorPrimary"];
                GiveFeebackBar.Color = Color.Transparent;

                ComplimentTabLabel.TextColor = (Color)Application.Current.Resources["ColorPrimary"];
                GiveFeedbackLabel.TextColor = (Color)Application.Current.Resources["ColorTextSecondary"];

                ButtonGiveCompliment.Text = Translations.Translations.NavigationBarGiveCompliment;
                EmptyStateView.Type = EmptyStateType.Compliments;

                SetListViewItemSource(complimentList, false);
            }
            else
            {
                ComplimentBar.Color = Color.Transparent;
                GiveFeebackBar.Color = (Color)Application.Current.Resources["ColorPrimary"];

                ComplimentTabLabel.TextColor = (Color)Application.Current.Resources["ColorTextSecondary"];
                GiveFeedbackLabel.TextColor = (Color)Application.Current.Resources["ColorPrimary"];

                ButtonGiveCompliment.Text = Translations.Translations.Label_GiveFeeback;
                EmptyStateView.Type = EmptyStateType.ReceivedOverview;

                SetListViewItemSource(feedbackList, true);
            }
        }

        /// <summary>
        /// `isFromGiveFeedback` only chooses which error text to show. The list is shown when it
        /// has items; otherwise the empty state is shown. For example, a list with 0 items or a
        /// null list hides the `ListView` and shows `EmptyStateView`.
        /// </summary>
        void SetListViewItemSource(ICollection itemsSource, bool isFromGiveFeedback)
        {
            if (isListDataLoading)
                return;

            // Set correct banner text
            if (BannerVisible && CurrentDisPlayingBannerType == BannerType.Error)
            {
                // This only runs when an error banner is already on screen: a missing list keeps
                // the error with tab-specific text, and a loaded list clears it.
                if (itemsSource == null)
                    DisplayErrorBanner(isFromGiveFeedback ? Translations.Translations.ErrorMessageRetrievingGivenFeedback : Translations.Translations.ErrorMessageRetrievingComplimentsFailed);
                else
                    HideBanner();
            }

            ListView.ItemsSource = itemsSource;
            ListView.IsVisible = itemsSource != null ? itemsSource.Count > 0 : false;
            EmptyStateView.IsVisible = itemsSource == null || itemsSource.Count <= 0;
        }

        #endregion

        #region Actions

        /// <summary>
        /// Nothing happens while offline. The feedback tab opens `HandoutCompliment` in feedback
        /// mode, and the compliments tab opens it in compliment mode, each inside its own modal
        /// navigation page.
        /// </summary>
        void ButtonGiveCompliment_Clicked(object sender, EventArgs e)
        {
            if (InternetConnectionAvailable)
            {
                if (currentActiveTab != GiveFeedbackComplimentsOverview.COMPLIMENT)
                {
                    Navigation.PushModalAsync(new NavigationPage(new HandoutCompliment(true)));
                }
                else
                {
                    Navigation.PushModalAsync(new NavigationPage(new HandoutCompliment()));
                }
            }
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var listView = (ListView)sender;
            // Clearing the selection stops the tapped row from staying highlighted.
            listView.SelectedItem = null;

            // Only compliment rows open a detail page; feedback rows fail this cast, so tapping
            // them does nothing.
            var item = e.Item as ListViewItem<Compliment>;
            if (item != null && item.Model != null)
            {
                var complimentDetail = new ComplimentDetail(item.Model);
                Navigation.PushAsync(complimentDetail);
            }
        }

        void ComplimentTab_Tapped(System.Object sender, EventArgs e)
        {
            // Tapping the tab that is already active does nothing, which avoids a needless restyle
            // and rebind.
            if (currentActiveTab != GiveFeedbackComplimentsOverview.COMPLIMENT)
            {
                currentActiveTab = GiveFeedbackComplimentsOverview.COMPLIMENT;
                SetTopTabsView();
            }
        }

        void FeedbackTab_Tapped(System.Object sender, EventArgs e)
        {
            if (currentActiveTab != GiveFeedbackComplimentsOverview.GIVE_FEEDBACK)
            {
                currentActiveTab = GiveFeedbackComplimentsOverview.GIVE_FEEDBACK;
                SetTopTabsView();
            }
        }

        #endregion
    }
}
