/*
 * Base page for the app's screens, giving them shared banners, connectivity monitoring, a loading
 * overlay, back navigation and push-notification navigation. Connectivity handlers are attached in
 * OnAppearing and detached in OnDisappearing. While the page is shown, going offline shows a
 * warning banner, and reconnecting hides that banner and calls OnConnectivityRestored. Banners and
 * the status bar share state: the current banner type and BannerVisible decide which colour
 * SetStatusBarColor applies. Notification payloads are JSON that is deserialized into a
 * NotificationMessage. HandleNavigation then pops the main stack to its root and pushes a
 * compliment, feedback or message detail page found by id through the data providers.
 */
namespace BrireDor.Screens
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Plugin.Connectivity;
    using Plugin.Connectivity.Abstractions;
    using BrireDor.Models;
    using BrireDor.Models.Temp;
    using BrireDor.Screens.Compliments;
    using BrireDor.Screens.Feedback;
    using BrireDor.Screens.Messages;
    using BrireDor.Services.DataProviders;
    using BrireDor.Services.DependencyServices;
    using BrireDor.Helpers;
    using Newtonsoft.Json;
    using System.Threading.Tasks;
    using BrireDor.Storage;
    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration;
    using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
    using static BrireDor.Translations.Translations;

    public partial class BasePage : ContentPage
    {
        /// <summary>
        /// Used both to show the offline warning and to recognize it later, so that reconnecting
        /// hides only this banner and leaves any other banner in place.
        /// </summary>
        private String ConnectionWarningMessage = ErrorMessageNoConnection;
        /// <summary>
        /// Screen name sent to analytics each time the page appears. It defaults to the runtime
        /// type name, so a subclass is tracked under its own class name unless it reassigns this.
        /// </summary>
        protected String GAViewName;

        public enum BannerType
        {
            Error,
            Info,
            Warning
        }

        public BasePage()
        {
            // This virtual hook runs before InitializeComponent and before any derived constructor
            // body, so an override runs before the page's XAML elements and the subclass's own
            // fields are set up.
            SetTopGradientEndColor();
            InitializeComponent();

            GAViewName = this.GetType().Name;
            NavigationPage.SetHasNavigationBar(this, false);

            // The command is created after InitializeComponent, so the explicit PropertyChanged
            // lets bindings already made by the XAML pick it up.
            ButtonBackCommand = new Command(ExecuteButtonBackHandler);
            OnPropertyChanged(nameof(ButtonBackCommand));

            // initial connection state
            InternetConnectionAvailable = CrossConnectivity.Current.IsConnected;
            // Keeps iOS content inside the safe area, clear of the notch and status bar.
            On<iOS>().SetUseSafeArea(true);
        }

        #region IOS Notifications
        /// <summary>
        /// The alert offers an open button and a cancel button. DisplayAlert returns true only for
        /// the open button, so navigation happens only when the user picks it.
        /// </summary>
        public async void ShowNotificationMessageiOS(string serializedData)
        {
            NotificationMessage incomingDataNotification =
                JsonConvert.DeserializeObject<NotificationMessage>(serializedData);

            if (await DisplayAlert(incomingDataNotification.Title,
                incomingDataNotification.Message,
                Btn_Open,
                LogoutCancel))
            {
                await HandleNavigation(incomingDataNotification);
            }
        }
        #endregion

        #region Notification Data Handling
        /// <summary>
        /// With a non-empty payload and a logged-in profile, it navigates at once and keeps
        /// IsPushNavigationRunning true while doing so. In every other case, including a null or
        /// empty payload, the raw string is stored in GlobalHelpers.AppLinkString and no navigation
        /// occurs.
        /// </summary>
        public async void SetPushNoticationData(string serializedData)
        {
            var currentUser = Models.Profile.Current();

            if (!string.IsNullOrEmpty(serializedData) && currentUser != null && currentUser.IsLoggedIn())
            {
                IsPushNavigationRunning = true;

                NotificationMessage storedPushNotification =
                    JsonConvert.DeserializeObject<NotificationMessage>(serializedData);

                await HandleNavigation(storedPushNotification);

                IsPushNavigationRunning = false;
            }
            else
            {
                GlobalHelpers.AppLinkString = serializedData;
            }
        }

        // Common mthod for push notifications and IOS background notification message box
        private async Task HandleNavigation(NotificationMessage notificationMessage)
        {
            // The overlay is shown before the stack is popped and hidden after the switch,
            // whatever the notification type. A type with no case simply leaves the user on the
            // root page.
            DisplayActivityIndicator(LabelLoading);
            // This pops the application's main navigation stack to its root, so the detail page is
            // pushed on top of the root page only.
            await Application.Current.MainPage.Navigation.PopToRootAsync();

            // Both "review received" types open the feedback detail, and both "review requested"
            // types open the message detail page.
            switch (notificationMessage.NotificationType)
            {
                case NotificationType.Compliment_Received:
                    await NavigateToComplimentDetailsPage(notificationMessage.UniqueID);
                    break;

                case NotificationType.Questionnaire_Review_Received:
                    await NavigateToFeedbackDetailsPage(notificationMessage.UniqueID);
                    break;

                case NotificationType.Adhoc_Review_Received:
                    await NavigateToFeedbackDetailsPage(notificationMessage.UniqueID);
                    break;

                case NotificationType.Questionnaire_Review_Requested:
                    await NavigateToMessageDetailsPage(notificationMessage.UniqueID);
                    break;

                case NotificationType.Adhoc_Review_Requested:
                    await NavigateToMessageDetailsPage(notificationMessage.UniqueID);
                    break;

                default:
                    break;
            }

            HideActivityIndicator();
        }

        private async Task NavigateToComplimentDetailsPage(String id)
        {
            // The provider fetches the whole list, which may come from the server or from local
            // storage, and then takes the first item whose Id equals the notification's UniqueID.
            // If nothing matches, an error banner is shown on this page instead of navigating.
            var ComplimentDataProvider = new ReceivedComplimentDataProvider();
            List<Compliment> allCompliments = await ComplimentDataProvider.GetAll();


            Compliment selectedCompliment = allCompliments
                .Where(C => C.Id == id)
                .FirstOrDefault();

            if (selectedCompliment == null)
            {
                DisplayErrorBanner("The selected Compliment is not present in this Inbox");
            }
            else
            {
                await Navigation.PushAsync(new ComplimentDetail(selectedCompliment));
            }
        }

        private async Task NavigateToFeedbackDetailsPage(String id)
        {
            var FeedbackDataProvider = new ReceivedFeedbackDataProvider();
            List<Models.Feedback> allFeedback = await FeedbackDataProvider.GetAll();

            Models.Feedback selectedFeedback = allFeedback
                .Where(C => C.Id == id)
                .FirstOrDefault();

            if (selectedFeedback == null)
            {
                DisplayErrorBanner("The selected Feedback is not present in this Inbox");
            }
            else
            {
                await Navigation.PushAsync(new FeedbackDetail(selectedFeedback));
            }
        }

        private async Task NavigateToMessageDetailsPage(String id)
        {
            var MessageDataProvider = new MessagesDataProvider();
            List<Message> allMessages = await MessageDataProvider.GetAll();

            Message selectedMessage = allMessages
                .Where(C => C.Id == id)
                .FirstOrDefault();

            if (selectedMessage == null)
            {
                DisplayErrorBanner("The selected Feedback is not present in this Inbox");
            }
            else
            {
                // Ad hoc messages open the single-question page and all others open the
                // questionnaire page. Both wrap the message with ListViewItem.FromMessage.
                if (selectedMessage.IsAdHoc)
                {
                    await Navigation.PushAsync(new SingleQuestionPage(ListViewItem<Message>.FromMessage(selectedMessage)));
                }
                else
                {
                    await Navigation.PushAsync(new QuestionnarieFeedbackPage(ListViewItem<Message>.FromMessage(selectedMessage)));
                }
            }

        }
        #endregion

        #region Navigation Bar

        /// <summary>
        /// Empty by default. The constructor calls it, so a subclass can set the gradient colour
        /// before its XAML loads.
        /// </summary>
        public virtual void SetTopGradientEndColor()
        {

        }

        #region NavigationBarVisible property

        /// <summary>
        /// By default the navigation bar is hidden, its gradient is visible and the gradient end
        /// colour is transparent.
        /// </summary>
        public static readonly BindableProperty NavigationBarVisibleProperty =
                          BindableProperty.Create(nameof(NavigationBarVisible), typeof(bool), typeof(BasePage), false);

        public bool NavigationBarVisible
        {
            get { return (bool)GetValue(NavigationBarVisibleProperty); }
            set { SetValue(NavigationBarVisibleProperty, value); }
        }

        public static readonly BindableProperty NavigationBarGradientVisibleProperty =
                          BindableProperty.Create(nameof(NavigationBarGradientVisible), typeof(bool), typeof(BasePage), true);

        public bool NavigationBarGradientVisible
        {
            get { return (bool)GetValue(NavigationBarGradientVisibleProperty); }
            set { SetValue(NavigationBarGradientVisibleProperty, value); }
        }
        #endregion

        #region NavigationBarGradientEndColor property

        public static readonly BindableProperty NavigationBarGradientEndColorProperty =
                          BindableProperty.Create(nameof(NavigationBarGradientEndColor), typeof(Color), typeof(BasePage), Color.Transparent);

        public Color NavigationBarGradientEndColor
        {
            get { return (Color)GetValue(NavigationBarGradientEndColorProperty); }
            set { SetValue(NavigationBarGradientEndColorProperty, value); }
        }
        #endregion

        #endregion

        #region Page Lifecycle
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The status bar is reset on every appearance, because another page may have changed
            // it in the meantime.
            SetStatusBarColor();

            // Handlers are added on every appearance and removed in OnDisappearing, so a hidden
            // page receives no events and handlers are not attached twice. The immediate update
            // reflects any change that happened while the page was hidden.
            CrossConnectivity.Current.ConnectivityChanged += ConnectivityChange;
            CrossConnectivity.Current.ConnectivityTypeChanged += ConnectivityTypeChange;
            UpdateConnectivityBanner();

            (Application.Current as App).AnalyticsService.TrackScreenView(GAViewName);
        }

        protected virtual void SetStatusBarColor()
        {
            // While a banner is visible, the status bar uses that banner type's colour; otherwise
            // it uses the platform's navigation-bar resource. Each key must exist in the
            // application resources.
            var color = BannerVisible
                ? GetStatusBarColor()
                : Device.RuntimePlatform == "Android" ? "AndroidNavBar" : "ColorNavBar";

            DependencyService.Get<IStatusBar>().SetStatusBar((Color)Application.Current.Resources[color]);
        }

        private String GetStatusBarColor()
        {
            // Warning and any value not listed both map to "ColorWarning".
            switch(CurrentDisPlayingBannerType)
            {
                case BannerType.Error:
                    return "ColorError";
                case BannerType.Info:
                    return "ColorInfo";
                case BannerType.Warning:
                default:
                    return "ColorWarning";
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossConnectivity.Current.ConnectivityChanged -= ConnectivityChange;
            CrossConnectivity.Current.ConnectivityTypeChanged -= ConnectivityTypeChange;
        }
        #endregion

        #region Internet Availability

        /// <summary>
        /// The last observed connection state. It is seeded in the constructor so that the first
        /// update treats only a real offline-to-online change as a restoration.
        /// </summary>
        public Boolean InternetConnectionAvailable;

        private void ConnectivityChange(object sender, ConnectivityChangedEventArgs e)
        {
            UpdateConnectivityBanner();
        }

        private void ConnectivityTypeChange(object sender, ConnectivityTypeChangedEventArgs e)
        {
            UpdateConnectivityBanner();
        }

        private void UpdateConnectivityBanner()
        {
            // Example: the stored value is false and the device is now connected, so
            // OnConnectivityRestored runs, the field becomes true and the warning banner is
            // hidden. Going offline shows the warning only if no banner is showing, so an error
            // banner stays in place and no warning appears. A type-change event with no change in
            // connection state does nothing.
            if (InternetConnectionAvailable != CrossConnectivity.Current.IsConnected && CrossConnectivity.Current.IsConnected)
            {
                OnConnectivityRestored();
            }
            InternetConnectionAvailable = CrossConnectivity.Current.IsConnected;

            if (InternetConnectionAvailable)
            {
                if (BannerVisible && BannerMessage.Equals(ConnectionWarningMessage))
                {
                    HideBanner();
                }
            }
            else if (!BannerVisible)
            {
                DisplayWarningBanner(ConnectionWarningMessage);
            }
        }

        protected virtual void OnConnectivityRestored()
        {
            // Subclasses can override this method to perform actions when connectivity is restored.
        }


        #endregion

        /// <summary>
        /// Set true only while SetPushNoticationData awaits HandleNavigation; the iOS alert path
        /// does not set it.
        /// </summary>
        protected bool IsPushNavigationRunning;

        #region Busy indicator

        /// <summary>
        /// These plain properties raise no notifications themselves. The show and hide methods
        /// below raise PropertyChanged, so setting a property directly does not update the
        /// bindings.
        /// </summary>
        public bool LoadingOverlayIsVisible { get; set; }
        public string LoadingText { get; set; }

        protected void HideActivityIndicator()
        {
            LoadingOverlayIsVisible = false;
            OnPropertyChanged(nameof(LoadingOverlayIsVisible));
        }

        protected void DisplayActivityIndicator(String loadingText = null)
        {
            // A null or empty argument falls back to LabelLoading. The text is announced before
            // visibility, so the overlay appears with the new text.
            LoadingText = String.IsNullOrEmpty(loadingText)
                ? LabelLoading
                : loadingText;

            OnPropertyChanged(nameof(LoadingText));

            LoadingOverlayIsVisible = true;
            OnPropertyChanged(nameof(LoadingOverlayIsVisible));
        }
        #endregion

        #region Banner

        public string BannerMessage { get; set; }
        public Color BannerBackgroundColor { get; set; }
        /// <summary>
        /// 40 by default. DisplayBanner raises a change for this value, so a value set by a
        /// subclass is picked up when the banner appears.
        /// </summary>
        public double BannerHeight { get; set; } = 40;
        public bool BannerVisible { get; set; }

        BannerType _currentDisPlayingBannerType;
        public BannerType CurrentDisPlayingBannerType
        {
            get
            {
                return _currentDisPlayingBannerType;
            }
            set
            {
                _currentDisPlayingBannerType = value;
            }
        }

        public virtual void DisplayBanner(String errorMessage, Color color)
        {
            // The status bar takes the banner colour directly here; SetStatusBarColor is not
            // consulted. BannerVisible is announced last, after the message and colour are in
            // place.
            DependencyService.Get<IStatusBar>().SetStatusBar(color);

            BannerMessage = errorMessage;
            OnPropertyChanged(nameof(BannerMessage));

            BannerBackgroundColor = color;
            OnPropertyChanged(nameof(BannerBackgroundColor));
            OnPropertyChanged(nameof(BannerHeight));

            BannerVisible = true;
            OnPropertyChanged(nameof(BannerVisible));
        }

        public void HideBanner()
        {
            // Does nothing when no banner is shown. BannerVisible must be false before
            // SetStatusBarColor runs; otherwise the status bar would keep the banner colour.
            if (BannerVisible)
            {
                BannerMessage = "";
                BannerVisible = false;
                SetStatusBarColor();
                OnPropertyChanged(nameof(BannerVisible));
            }
        }

        public void DisplayInfoBanner(String message)
        {
            // The type is recorded before the banner is shown, so a later SetStatusBarColor call,
            // for example from OnAppearing, reproduces the same colour.
            CurrentDisPlayingBannerType = BannerType.Info;
            DisplayBanner(message, (Color)Application.Current.Resources["ColorInfo"]);
        }

        public void DisplayWarningBanner(String warningMessage)
        {
            CurrentDisPlayingBannerType = BannerType.Warning;
            DisplayBanner(warningMessage, (Color)Application.Current.Resources["ColorWarning"]);
        }

        public void DisplayErrorBanner(String errorMessage)
        {
            CurrentDisPlayingBannerType = BannerType.Error;
            DisplayBanner(errorMessage, (Color)Application.Current.Resources["ColorError"]);
        }
        #endregion

        #region Back Button event horlders
        public virtual void ButtonBack_Clicked(object sender, EventArgs e)
        {
            // The default back action pops this page without awaiting the pop.
            Navigation.PopAsync();
        }

        /// <summary>
        /// Routes to ButtonBack_Clicked with null arguments, so an override of that method changes
        /// both the tap handler and the bound command.
        /// </summary>
        public Command ButtonBackCommand { get; set; }

        private void ExecuteButtonBackHandler()
        {
            ButtonBack_Clicked(null, null);
        }
        #endregion

        protected T TryGetResource<T>(string resourceKey, T defaultValue = default(T))
        {
            // Looks only in this page's own Resources. The exact-type check means a missing key, a
            // null value or a value of a derived type all return defaultValue; for example, asking
            // for object returns the default even when a Color is stored.
            Resources.TryGetValue(resourceKey, out var unTypedResource);

            if (unTypedResource != null && unTypedResource.GetType() == typeof(T))
            {
                return (T)unTypedResource;
            }

            return defaultValue;
        }
    }
}
