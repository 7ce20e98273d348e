/*
 * Shows a list of portfolio items and lets the user open, share, edit, delete or create them. The
 * items live in one observable collection bound to PortfolioListView, which the constructor fills
 * and which UpdatePortfolio and the delete action refill in place. Tapping a row opens its PDF
 * through the platform IPdfHandler, while tapping a row's dots grid opens an action sheet whose
 * chosen label selects the action. Deleting goes through PortfolioDataProvider and posts a
 * tracking event, then reloads the list or swaps to PortfolioEmptyPage when no items remain.
 */
using System;
using BrireDor.Screens;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Xamarin.Forms;
using BrireDor.Models;
using BrireDor.Services.DependencyServices;
using System.Threading.Tasks;
using BrireDor.Services.DataProviders;
using System.Linq;
using BrireDor.Services;
using Plugin.SpeechRecognition.Abstractions;
using BrireDor.Translations;

namespace BrireDor.Screens.Portfolio
{
    public partial class PortfolioHomePage : BasePage
    {
        /// <summary>
        /// Single collection bound as the list's ItemsSource; it is changed only by Clear and Add,
        /// so the list view follows each change.
        /// </summary>
        ObservableCollection<PortfolioItem> PortfolioItemsList;

        public PortfolioHomePage(List<PortfolioItem> portfolioItemsList)
        {
            InitializeComponent();

            // Copies the incoming list into an observable collection, so later edits to the
            // caller's list do not reach the view.
            PortfolioItemsList = new ObservableCollection<PortfolioItem>(portfolioItemsList);

            PortfolioListView.ItemsSource = PortfolioItemsList;
            PortfolioListView.ItemTapped += PortfolioListView_ItemTapped;
            BackButton.Clicked += BackButton_Clicked;
        }

        /// <summary>
        /// Refills the existing bound collection rather than assigning a new one, which would leave
        /// ItemsSource pointing at the old instance.
        /// </summary>
        public void UpdatePortfolio(List<PortfolioItem> portfolioItemsList)
        {
            PortfolioItemsList.Clear();
            foreach (var item in portfolioItemsList)
            {
                PortfolioItemsList.Add(item);
            }
        }

        private void PortfolioListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clears the selection so the tapped row does not stay highlighted.
            PortfolioListView.SelectedItem = null;

            PortfolioItem portfolioItem = e.Item as PortfolioItem;

            DependencyService.Get<IPdfHandler>().ShowPDF(portfolioItem.PDFFilePath, Translations.Translations.Choose_AppToView);
        }

        private async void PortfolioDots_Tapped(object sender, EventArgs e)
        {

            int ID;

            // The item ID arrives as the CommandParameter of the grid's first gesture recognizer;
            // if it does not parse as an int, the tap does nothing.
            if (int.TryParse(((sender as Grid).GestureRecognizers[0] as TapGestureRecognizer).CommandParameter.ToString(), out ID))
            {
                PortfolioItem portfolioItem = PortfolioItemsList.Where(PL => PL.ID == ID).FirstOrDefault();

                string share = Translations.Translations.Label_share;
                string showpdf = Translations.Translations.Label_ViewPortfolioPdf;
                string delete = Translations.Translations.Label_delete;
                string edit = Translations.Translations.Label_Edit;

                string outputText;
                // The iOS sheet leaves out the share option, so the share branch below is reached
                // only on other platforms.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    outputText = await DisplayActionSheet(null, Translations.Translations.LogoutCancel, delete, showpdf, edit);
                }
                else
                {
                    outputText = await DisplayActionSheet(null, Translations.Translations.LogoutCancel, delete, share, showpdf, edit);
                }

               
                // The sheet returns the chosen label, which is matched against the same translated
                // strings; Cancel or dismissing the sheet matches none of them, so nothing
                // happens.
                if (string.Equals(share, outputText))
                {
                    DependencyService.Get<IFileHelper>()?.ShareFile(portfolioItem.PDFFilePath, Translations.Translations.Choose_ToShare);
                    await ServiceFactory.TrackingEventService("portfolio-shared").PostRequest(new { action = "app"});
                }
                else if (string.Equals(showpdf, outputText))
                {
                    DependencyService.Get<IPdfHandler>().ShowPDF(portfolioItem.PDFFilePath, Translations.Translations.Choose_AppToView);
                }
                else if (string.Equals(edit, outputText))
                {
                    await Navigation.PushAsync(new PortfolioCreatePage(portfolioItem));
                }
                else if (string.Equals(delete, outputText))
                {
                    PortfolioDataProvider portfolioLocalDataProvider = new PortfolioDataProvider();
                    await portfolioLocalDataProvider.DeletePortfolioItem(portfolioItem);

                    await ServiceFactory.TrackingEventService("portfolio-deleted").PostRequest(new { action = "app" });
                   
                    // Reloads from the provider after deleting: remaining items refill the list in
                    // place, while an empty or null result pops this page and pushes the
                    // empty-state page.
                    var items = await portfolioLocalDataProvider.GetPortfolioItemsList();
                    if (items?.Count > 0)
                    {
                        PortfolioItemsList.Clear();
                        foreach (var item in items)
                        {
                            PortfolioItemsList.Add(item);
                        }
                    }
                    else
                    {
                        await Task.WhenAll(Navigation.PopAsync(), Navigation.PushAsync(new PortfolioEmptyPage()));
                    }
                }

            }
        }

        private void CreatedNew_Tapped(object sender, EventArgs e)
        {
            // Opens the create page with no item, unlike the edit action, which passes the
            // selected item.
            Navigation.PushAsync(new PortfolioCreatePage());
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // Closes this page with a modal pop.
            Navigation.PopModalAsync();
        }


    }
}
