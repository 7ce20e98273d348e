/*
 * Lets the user choose between Dutch and English and apply that choice to the app. The constructor
 * seeds the two rows and marks the one matching the stored profile language. Tapping a row stores
 * its short code in CurrentLanguage, the state shared by the tap and save handlers, and rebuilds
 * the row flags. Save sets the culture through ILocalize and persists the profile. It then inserts
 * a fresh FeedbackOverview beneath the current root and pops to it, so the new root is built in
 * the new culture.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using BrireDor.Models;
using BrireDor.Screens.Feedback;
using BrireDor.Services;
using BrireDor.Storage;
using BrireDor.Translations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.Profile
{
    [XamlCompilation(XamlCompilationOptions.SkipDefaultCompilation)]
    public partial class ChangeLanguage : BasePage
    {
        /// <summary>
        /// Filled only in the constructor; rows are never added or removed afterwards.
        /// </summary>
        ObservableCollection<LanguageListItem> LanguagesList = new ObservableCollection<LanguageListItem>();

        /// <summary>
        /// Starts as the profile's language and is overwritten by each tap; Save acts only when it
        /// is not null.
        /// </summary>
        string CurrentLanguage;

        public ChangeLanguage()
        {
            InitializeComponent();
            NavigationBarVisible = true;
            ButtonSave.Clicked += ButtonSave_Clicked;
            ListView.ItemsSource = LanguagesList;
            ListView.ItemTapped += ListView_ItemTapped;

            CurrentLanguage = Models.Profile.Current().Language;

            // The match ignores case, so a stored "NL" still marks Dutch as selected.
            LanguagesList.Add(new LanguageListItem() { LanguageName = Translations.Translations.locale_nl, ShortCode = "nl", IsSelected = string.Equals("nl", CurrentLanguage, System.StringComparison.CurrentCultureIgnoreCase) });
            LanguagesList.Add(new LanguageListItem() { LanguageName = Translations.Translations.locale_en, ShortCode = "en", IsSelected = string.Equals("en", CurrentLanguage, System.StringComparison.CurrentCultureIgnoreCase) });
        }

        public override void SetTopGradientEndColor()
        {
            NavigationBarGradientEndColor = (Color)Xamarin.Forms.Application.Current.Resources["LightGrayColorShade"];
        }

        void UpdateListViewData()
        {
            // The source is detached and reattached to force a redraw, because LanguageListItem
            // raises no change notification when IsSelected changes.
            ListView.ItemsSource = null;
            foreach (var item in LanguagesList)
            {
                item.IsSelected = item.ShortCode.Equals(CurrentLanguage);
            }
            ListView.ItemsSource = LanguagesList;
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection lets the same row be tapped again and removes the native
            // highlight.
            ListView.SelectedItem = null;
            var item = (LanguageListItem)e.Item;
            if (item != null)
            {
                CurrentLanguage = item.ShortCode;
                UpdateListViewData();
            }
        }

        void ButtonSave_Clicked(object sender, System.EventArgs e)
        {
            if (CurrentLanguage != null)
            {
                // Change Current Culture
                DependencyService.Get<ILocalize>().SetAppCulture(new CultureInfo(CurrentLanguage));

                // Save to db
                Models.Profile.Current().Language = CurrentLanguage;
                Database.Instance().Update(Models.Profile.Current());

                // navigate to root and replace with new translated page
                Navigation.InsertPageBefore(new FeedbackOverview(""), Navigation.NavigationStack.First());
                // The inserted page is now the root, so this pops straight to it without
                // animation, discarding this page and any pages between.
                Navigation.PopToRootAsync(false);
            }
        }
    }

    /// <summary>
    /// Plain row model with no change notification, which is why UpdateListViewData rebinds the
    /// list.
    /// </summary>
    public class LanguageListItem
    {
        public LanguageListItem()
        {
        }

        public string LanguageName { get; set; }

        public string ShortCode { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// Gives bindings the inverse flag, so XAML can show one of two visuals without a
        /// converter.
        /// </summary>
        public bool IsNotSelected { get { return !IsSelected; } }
    }
}
