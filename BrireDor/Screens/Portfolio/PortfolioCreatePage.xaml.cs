/*
 * Lets the user build or edit a portfolio PDF from a title, a description, a month range and a
 * list of overview items. Both constructors call SetData to wire the event handlers. The edit
 * constructor also loads an existing item and enables the create button. The month popup shares
 * isFromDatePopup and the "showing" dates across its handlers: year buttons move the browsed year,
 * SetButtonStyle restyles the month buttons, and MonthItem_Clicked commits the chosen month. On a
 * tap of the create button, the inputs are validated, storage permission is ensured, and
 * StorePortfolio renders the PDF, saves or updates the record, posts a tracking event and
 * navigates back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrireDor.Helpers;
using BrireDor.Models;
using BrireDor.Services;
using BrireDor.Services.DataProviders;
using BrireDor.Services.DependencyServices;
using BrireDor.Translations;
using BrireDor.UI;
using BrireDor.ValidationRules;

namespace BrireDor.Screens.Portfolio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PortfolioCreatePage : BasePage
    {
        #region private

        /// <summary>
        /// Null in create mode and set only by the edit constructor; StorePortfolio branches on it
        /// to choose between storing a new record and updating this one.
        /// </summary>
        private PortfolioItem oldPortfolioItem;

        /// <summary>
        /// Only toSelectedDateTime gets the initializer, so fromSelectedDateTime starts as
        /// default(DateTime). The code treats that default as "no from date chosen yet".
        /// </summary>
        private System.DateTime fromSelectedDateTime, toSelectedDateTime = System.DateTime.Now;
        
        /// <summary>
        /// Year being browsed in the month popup, kept apart from the selected dates so that paging
        /// years does not change a selection until a month is tapped.
        /// </summary>
        private System.DateTime fromShowingDateTime, toShowingDateTime;

        /// <summary>
        /// In edit mode this is the same collection object as the loaded item's
        /// PortfolioOverviewItems, so removals here also change that item's list.
        /// </summary>
        private ObservableCollection<ListViewItem<OverviewItem>> receivedOverviewList;

        /// <summary>
        /// Keyed by overview item ID; created lazily on the first row tap and handed to the preview
        /// page, so both pages share one dictionary.
        /// </summary>
        private Dictionary<string, string> imagepathList;

        /// <summary>
        /// Tells the shared popup handlers whether the from or the to date is being edited.
        /// </summary>
        private bool isFromDatePopup;

        private List<string> StandardImages;

        /// <summary>
        /// Collapsed editor height; SetData lowers it to 40 on Android.
        /// </summary>
        private double descriptionHeight = 47;

        #endregion

        #region validator
        private EditorValidator TextValidator { get; set; }
        private EditorValidator DescriptionValidator { get; set; }

        #endregion

        public PortfolioCreatePage()
        {
            InitializeComponent();
            SetData();
            SetBottomButtonDisable();
            // Min length 1, max 1000, not required; the hint check in
            // CreatePortfolioButton_Clicked is what rejects untouched editors.
            TextValidator = new EditorValidator(TitleEditor, new TextLengthValidationRule(1, maxLength: 1000, isRequired: false));
            DescriptionValidator = new EditorValidator(DescriptionEditor, new TextLengthValidationRule(1, maxLength: 1000, isRequired: false));
        }

        /// <summary>
        /// Edit mode: fills the fields from an existing item and shows its overview list.
        /// </summary>
        public PortfolioCreatePage(PortfolioItem portfolioItem)
        {
            InitializeComponent();
            SetData();
            // Loading data into fields
            TitleEditor.Text = portfolioItem.Title;
            DescriptionEditor.Text = portfolioItem.Description;
            fromSelectedDateTime = portfolioItem.FromDateTime;
            toSelectedDateTime = portfolioItem.ToDateTime;
            // The item's dates are loaded as-is, so the popup starts from the item's stored range.
            receivedOverviewList = portfolioItem.PortfolioOverviewItems;
            oldPortfolioItem = portfolioItem;
            ReceivedOverviewListView.ItemsSource = receivedOverviewList;
            ReceivedOverviewLabel.IsVisible = ReceivedOverviewListView.IsVisible = true;
            FromDateLabel.Text = string.Format("{0}  {1}", GetMonthName(fromSelectedDateTime.Month), fromSelectedDateTime.Year);
            PlusLayout.IsVisible = false;
            FromDateLabel.IsVisible = true;
            ToDateLabel.Text = string.Format("{0}  {1}", GetMonthName(toSelectedDateTime.Month), toSelectedDateTime.Year);
            // The button starts enabled here, so an existing item can be saved without re-picking
            // dates.
            SetBottomButtonEnable();
            CreatePortfolioButton.Text = Translations.Translations.Label_Updatepdf;
            //Setting validator
            TextValidator = new EditorValidator(TitleEditor, new TextLengthValidationRule(1, maxLength: 1000, isRequired: false));
            DescriptionValidator = new EditorValidator(DescriptionEditor, new TextLengthValidationRule(1, maxLength: 1000, isRequired: false));
            // Only this constructor attaches these handlers; they clear the invalid state and the
            // banner as soon as the user edits a flagged field.
            TitleEditor.TextChanged += TitleEditor_TextChanged;
            DescriptionEditor.TextChanged += DescriptionEditor_TextChanged;
        }

        private void DescriptionEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            DescriptionEditor.IsValid = true;
            HideBanner();
        }

        private void TitleEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            TitleEditor.IsValid = true;
            HideBanner();
        }

        private void Descriptor_Focused(object sender, FocusEventArgs e)
        {
            // Expands only; focusing never collapses the editor.
            if (!DescriptionEditor.IsExpanded.Value)
            {
                DescriptionEditor.IsExpanded = true;
                // A HeightRequest of -1 lets the editor size itself to its content.
                DescriptionEditor.HeightRequest = -1;
                ExpandCollapseButton.Image = "Collapse_Arrow";
            }
        }

        private void ExpandCollapseButtonClick(object sender, EventArgs e)
        {
            // IsExpanded is a nullable bool; negating it toggles between true and false.
            DescriptionEditor.IsExpanded = !DescriptionEditor.IsExpanded;
            if (DescriptionEditor.IsExpanded.Value)
            {
                DescriptionEditor.HeightRequest = -1;
                ExpandCollapseButton.Image = "Collapse_Arrow";
            }
            else
            {
                // Collapsing restores the fixed height from descriptionHeight (47, or 40 on
                // Android).
                DescriptionEditor.HeightRequest = descriptionHeight;
                ExpandCollapseButton.Image = "Expand_Arrow";
            }
        }

        /// <summary>
        /// Shared setup for both constructors. It attaches the click, tap and focus handlers and
        /// fills the description with static text, with its hint turned off.
        /// </summary>
        private void SetData()
        {
            PreviousYearButton.Clicked += PreviousYearButton_Clicked;
            NextYearButton.Clicked += NextYearButton_Clicked;
            CloseButtonClick.Clicked += CloseButtonClick_Clicked;
            CreatePortfolioButton.Clicked += CreatePortfolioButton_Clicked;
            ReceivedOverviewListView.ItemTapped += ReceivedOverviewListView_ItemTapped;
            ReceivedOverviewListView.ItemTemplate = new DataTemplate(CreatePortfolioCell);
            SwipeSuggestionCancelButton.Clicked += SwipeCancelClicked_Clicked;
            CloseButton.Clicked += CloseButton_Clicked;
            ExpandCollapseButton.Clicked += ExpandCollapseButtonClick;

            DescriptionEditor.Focused += Descriptor_Focused;
            DescriptionEditor.IsEnabled = true;
            DescriptionEditor.IsHintEnabled = false;
            // Because the hint is disabled, this static text counts as real input. Validation will
            // accept it unless the user clears it.
            DescriptionEditor.Text = Translations.Translations.Description_StaticText;

            StandardImages = GlobalHelpers.GetStandardPortfolioImages();
            DescriptionEditor.IsExpanded = false;

            if (Device.RuntimePlatform == Device.Android)
            {
                descriptionHeight = 40;
                DescriptionEditor.HeightRequest = descriptionHeight;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Raises a change notification under the field's name only when a list exists, that
            // is, in edit mode or after a month selection has loaded one.
            if (receivedOverviewList != null)
            {
                OnPropertyChanged("receivedOverviewList");
            }
        }

        private async void CreatePortfolioButton_Clicked(object sender, EventArgs e)
        {
            // The button is always tappable; the "Enabled" tag set by SetBottomButtonEnable is
            // what gates the action.
            if (string.Equals(BindableProperties.GetTag(CreatePortfolioButton), "Enabled"))
            {
                // Trimming first means whitespace-only input becomes empty before the length rule
                // runs.
                TitleEditor.Text = TitleEditor.Text?.Trim();
                DescriptionEditor.Text = DescriptionEditor.Text?.Trim();

                // The title is checked before the description; the first failure marks its editor,
                // shows its banner and stops, so only one error is shown at a time.
                if (TitleEditor.IsHintEnabled || !TextValidator.Validate())
                {
                    TitleEditor.IsValid = false;
                    DisplayErrorBanner(Translations.Translations.ErrorMessagePortfolioTitle);
                    return;
                }
                else
                {
                    TitleEditor.IsValid = true;
                    HideBanner();
                }

                if (DescriptionEditor.IsHintEnabled || !DescriptionValidator.Validate())
                {
                    DescriptionEditor.IsValid = false;
                    DisplayErrorBanner(Translations.Translations.ErrorMessagePortfolioDescription);
                    return;
                }
                else
                {
                    DescriptionEditor.IsValid = true;
                    HideBanner();
                }

                var storagePermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                // When permission is missing it is requested once; if the user denies it, nothing
                // is saved and no message is shown.
                if (storagePermissionStatus != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                    if (results[Permission.Storage] == PermissionStatus.Granted)
                    {
                        await StorePortfolio();
                    }
                }
                else
                {
                    await StorePortfolio();
                }
            }
        }

        /// <summary>
        /// Runs with the activity indicator shown. It downloads the avatar, builds the PDF,
        /// persists the item, posts a tracking event and then navigates.
        /// </summary>
        private async Task StorePortfolio()
        {
            DisplayActivityIndicator(Translations.Translations.Label_CreatingPdf);

            // An editor still showing its hint contributes an empty string rather than the hint
            // text.
            var newPortfolioItem = new PortfolioItem(
                    title: TitleEditor.IsHintEnabled ? string.Empty : TitleEditor.Text,
                    description: DescriptionEditor.IsHintEnabled ? string.Empty : DescriptionEditor.Text,
                    fromDateTime: fromSelectedDateTime,
                    toDateTime: toSelectedDateTime)
            {
                PortfolioOverviewItems = receivedOverviewList,
                CreatedDateTime = System.DateTime.Now
            };

            Models.Profile profile = Models.Profile.Current();

            byte[] bytes;
            try
            {
                using (var client = new HttpClient())
                {
                    // The avatar bytes are passed to CreatePDF. The download must succeed before
                    // any PDF is made.
                    bytes = await client.GetByteArrayAsync(profile.AvatarURI);
                }
            }
            catch (HttpRequestException)
            {
                HideActivityIndicator();
                DisplayErrorBanner(Translations.Translations.InternalError);
                return;
            }

            // Labels are passed to CreatePDF by position, so reordering this array changes which
            // label ends up at each index.
            string[] prefferedLanguageArray = { Translations.Translations.Label_by,
                                      Translations.Translations.Label_introduction,
                                      Translations.Translations.NavigationBarFeedback,
                                      Translations.Translations.Label_compliment,
                                      Translations.Translations.Label_Compliments,
                                      Translations.Translations.Label_Page,
                                      Translations.Translations.Label_About_This_Document,
                                      Translations.Translations.Label_What_Is_Briredor,
                                      Translations.Translations.Label_Briredor_Intro,
                                      Translations.Translations.Label_Feedback_Between};

            // Create pdf
            newPortfolioItem.PDFFilePath = DependencyService.Get<IPdfHandler>().CreatePDF(newPortfolioItem, profile, bytes,
                fromSelectedDateTime, toSelectedDateTime, prefferedLanguageArray);

            if (oldPortfolioItem == null) //new portfolio created
            {
                await new PortfolioDataProvider().StorePortfolio(newPortfolioItem);
                var httpOperation = ServiceFactory.TrackingEventService("portfolio-created");
                await httpOperation.PostRequest(new
                {
                    client = "app"
                });
            }
            else //Edit mode
            {
                // Copying the old ID makes the update target the existing record instead of
                // creating a second one.
                newPortfolioItem.ID = oldPortfolioItem.ID;
                await new PortfolioDataProvider().UpdatePortfolioItem(newPortfolioItem);
                var httpOperation = ServiceFactory.TrackingEventService("portfolio-updated");
                await httpOperation.PostRequest(new
                {
                    client = "app"
                });
            }

            // The stored list is re-read after the save, so the count includes the item just
            // written.
            var portfolios = await new PortfolioDataProvider().GetPortfolioItemsList();
            // With exactly one portfolio, no PortfolioHomePage is assumed to be on the stack, so
            // this page is popped and a home page is pushed with the list.
            if (portfolios.Count == 1)
            {
                // If m is first portfolio then m have navigate to all portfolio list screen with new item
                // First pop create portfolio 
                await Task.WhenAll(
                    Navigation.PopAsync(false),
                    Navigation.PushAsync(new PortfolioHomePage(portfolios), false)
                    );
            }
            else
            {
                // Otherwise an existing PortfolioHomePage on the stack is refreshed with the new
                // list before this page is popped.
                var portfolioPage = Navigation.NavigationStack.FirstOrDefault(x => x.GetType() == typeof(PortfolioHomePage));
                if (portfolioPage != null)
                {
                    (portfolioPage as PortfolioHomePage).UpdatePortfolio(portfolios);
                }
                await Task.WhenAll(Navigation.PopAsync(false));
            }
            HideActivityIndicator();
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        private void SetBottomButtonEnable()
        {
            BindableProperties.SetTag(CreatePortfolioButton, "Enabled");
            CreatePortfolioButton.BackgroundColor = (Color)Application.Current.Resources["ColorPrimary"];
        }

        private void SetBottomButtonDisable()
        {
            BindableProperties.SetTag(CreatePortfolioButton, "Disabled");
            CreatePortfolioButton.BackgroundColor = (Color)Application.Current.Resources["DisabledColor_NoTransperent"];
        }

        void Delete_Clicked(object sender, EventArgs e)
        {
            // CommandParameter carries the list row bound to the context menu; anything else
            // yields null and is ignored.
            var selectedItem = (sender as MenuItem).CommandParameter as ListViewItem<OverviewItem>;
            if (selectedItem != null)
            {
                // Drops any image path cached for this item, so the shared dictionary does not
                // keep entries for removed rows.
                if (imagepathList?.ContainsKey(selectedItem.ID) == true)
                {
                    imagepathList.Remove(selectedItem.ID);
                }
                receivedOverviewList.Remove(selectedItem);
                ReceivedOverviewListView.ItemsSource = receivedOverviewList;
            }
        }

        private void ReceivedOverviewListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection lets the same row be tapped again.
            ReceivedOverviewListView.SelectedItem = null;
            var item = e.Item as ListViewItem<OverviewItem>;
            if (imagepathList == null)
            {
                imagepathList = new Dictionary<string, string>();
            }
            // The preview page gets RemoveTapped as a callback and the shared path dictionary, so
            // it can remove this item from the list.
            Navigation.PushAsync(new FeedbackComplimentPreviewPage(item, RemoveTapped, imagepathList));
        }

        private void RemoveTapped(ListViewItem<OverviewItem> selectedItem)
        {
            receivedOverviewList.Remove(selectedItem);
        }

        private void SwipeCancelClicked_Clicked(object sender, EventArgs e)
        {
            //Hiding Layouts
            SwipeSugestionLayout.IsVisible = false;
            CloseButton.IsVisible = true;
        }

        private void SetMonthPopUpLayout()
        {
            if (isFromDatePopup)
            {
                // An unset from date shows the current year.
                YearLabel.Text = (fromSelectedDateTime == default(System.DateTime)) ? DateTime.Now.Year.ToString() : fromSelectedDateTime.Year.ToString();
                DateDescription.Text = Translations.Translations.Label_FromDate;
            }
            else
            {
                YearLabel.Text = toSelectedDateTime.Year.ToString();
                DateDescription.Text = Translations.Translations.Label_ToDate;
            }
        }

        private void MonthPopUpRootLayout_Tapped(object sender, EventArgs e)
        {
            CloseMonthPopupView();
        }

        private void CloseButtonClick_Clicked(object sender, EventArgs e)
        {
            CloseMonthPopupView();
        }

        private void NextYearButton_Clicked(object sender, EventArgs e)
        {
            if (isFromDatePopup)
            {
                // Only the browsed year changes; the selected date stays until a month is tapped.
                fromShowingDateTime = fromShowingDateTime.AddYears(1);
                YearLabel.Text = fromShowingDateTime.Year.ToString();
            }
            else
            {
                toShowingDateTime = toShowingDateTime.AddYears(1);
                YearLabel.Text = toShowingDateTime.Year.ToString();
            }
            SetButtonStyle();
        }

        private void PreviousYearButton_Clicked(object sender, EventArgs e)
        {
            if (isFromDatePopup)
            {
                fromShowingDateTime = fromShowingDateTime.AddYears(-1);
                YearLabel.Text = fromShowingDateTime.Year.ToString();
            }
            else
            {
                toShowingDateTime = toShowingDateTime.AddYears(-1);
                YearLabel.Text = toShowingDateTime.Year.ToString();
            }
            SetButtonStyle();
        }

        private void FromDateLayout_Tapped(object sender, EventArgs e)
        {
            // The popup opens on the selected year, or on the current date when no from date is
            // set.
            fromShowingDateTime = fromSelectedDateTime == default(System.DateTime) ? System.DateTime.Now : fromSelectedDateTime;
            isFromDatePopup = true;
            SetMonthPopUpLayout();
            SetButtonStyle();
            ShowMonthPopUpiew();
        }

        private void ToDateLayout_Tapped(object sender, EventArgs e)
        {
            // The to date always has a value (it starts at DateTime.Now), so no fallback is
            // needed.
            toShowingDateTime = toSelectedDateTime;
            isFromDatePopup = false;
            SetMonthPopUpLayout();
            SetButtonStyle();
            ShowMonthPopUpiew();
        }

        private async void ShowMonthPopUpiew()
        {
            SelectMonthRootLayout.Opacity = 0;
            SelectMonthRootLayout.IsVisible = true;
            // The panel starts half its bottom edge lower and transparent. It then slides up and
            // fades in together over 100 ms.
            SelectmonthLayout.TranslationY = SelectmonthLayout.Bounds.Bottom / 2;
            await Task.WhenAll(
                SelectmonthLayout.TranslateTo(0, 0, 100, Easing.CubicIn),
                SelectMonthRootLayout.FadeTo(1, 100, Easing.CubicIn)
                );
        }

        public async void CloseMonthPopupView()
        {
            // Slide-out and fade-out run together, and the layout is hidden only after both
            // finish, so the animation stays visible.
            await Task.WhenAll(
                SelectmonthLayout.TranslateTo(0, (uint)SelectmonthLayout.Bounds.Bottom, 100, Easing.CubicOut),
                SelectMonthRootLayout.FadeTo(0, 100, Easing.CubicOut)
                );
            SelectMonthRootLayout.IsVisible = false;

        }

        private void MonthItem_Clicked(object sender, EventArgs e)
        {
            var button = (sender as Button);
            // Months styled as disabled must not carry the "Enabled" tag, because only enabled
            // months are committed.
            if (string.Equals(BindableProperties.GetTag(button), "Enabled"))
            {
                // Each month button's UniqueID holds its month number, 1 to 12.
                var monthValue = int.Parse(BindableProperties.GetUniqueID(button));
                if (isFromDatePopup)
                {
                    // A from date is pinned to the first day of the month, e.g. March 2023 gives
                    // 2023-03-01.
                    fromSelectedDateTime = new DateTime(fromShowingDateTime.Year, monthValue, 1);
                    FromDateLabel.Text = string.Format("{0}  {1}", GetMonthName(fromSelectedDateTime.Month), fromSelectedDateTime.Year);
                    PlusLayout.IsVisible = false;
                    FromDateLabel.IsVisible = true;
                }
                else
                {
                    // A to date is pinned to the last day via DaysInMonth, e.g. February 2024
                    // gives 2024-02-29, so the range covers whole months.
                    toSelectedDateTime = new DateTime(toShowingDateTime.Year, monthValue, DateTime.DaysInMonth(toShowingDateTime.Year, monthValue));
                    ToDateLabel.Text = string.Format("{0}  {1}", GetMonthName(toSelectedDateTime.Month), toSelectedDateTime.Year);
                }
                SetButtonStyle();
                CloseMonthPopupView();

                // Reloads the overview list for the new range after either date changes.
                LoadReceivedOverviewList();
            }
        }

        /// <summary>
        /// Restyles every month button (grid rows 4 and up) for the browsed year: selected,
        /// selectable, or disabled when it would invert the range.
        /// </summary>
        public void SetButtonStyle()
        {
            // Every child in these rows must have a numeric UniqueID, or int.Parse throws.
            foreach (var item in SelectmonthLayout.Children.Where(c => Grid.GetRow(c) >= 4))
            {
                var monthValue = int.Parse(BindableProperties.GetUniqueID(item));
                if (isFromDatePopup)
                {
                    if (fromSelectedDateTime != default(System.DateTime) && fromSelectedDateTime.Month == monthValue && fromSelectedDateTime.Year == fromShowingDateTime.Year)
                    {
                        item.Style = (Style)Application.Current.Resources["MonthSelectedStyle"];
                    }
                    else if (new DateTime(fromShowingDateTime.Year, monthValue, 1) <= toSelectedDateTime.Date)
                    {
                        item.Style = (Style)Application.Current.Resources["MonthStyle"];
                    }
                    else
                    {
                        item.Style = (Style)Application.Current.Resources["MonthDisableStyle"];
                    }
                }
                else
                {
                    if (toSelectedDateTime != default(System.DateTime) && toSelectedDateTime.Month == monthValue && toSelectedDateTime.Year == toShowingDateTime.Year)
                    {
                        item.Style = (Style)Application.Current.Resources["MonthSelectedStyle"];
                    }
                    else if (new DateTime(toShowingDateTime.Year, monthValue, 1) >= fromSelectedDateTime.Date)
                    {
                        item.Style = (Style)Application.Current.Resources["MonthStyle"];
                    }
                    else
                    {
                        item.Style = (Style)Application.Current.Resources["MonthDisableStyle"];
                    }
                }
            }
        }

    }
}
