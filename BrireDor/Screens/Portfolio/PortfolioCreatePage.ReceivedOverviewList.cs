/*
 * Loads the portfolio overviews received in the page's selected date range, attaches an image path
 * to each entry, and then shows either the list or an empty-state label. LoadReceivedOverviewList
 * fetches the data and copies any path already held in imagepathList onto the entry with the
 * matching ID. Only when photo permission is granted does it call FillEmptiesWithStandarImages,
 * which gives the remaining entries a standard image and records those paths back into
 * imagepathList. A saved application property decides whether the swipe suggestion layout appears,
 * and that layout's visibility in turn decides whether the close button shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireDor.Models;
using BrireDor.Services.DataProviders;
using BrireDor.Services.DependencyServices;
using BrireDor.Translations;
using BrireDor.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.Portfolio
{
	public partial class PortfolioCreatePage : BasePage
    {
        private async void LoadReceivedOverviewList()
        {
            // Nothing loads until a start date has been picked; toSelectedDateTime is passed along
            // without being checked.
            if (this.fromSelectedDateTime != default(DateTime))
            {
                this.DisplayActivityIndicator(Translations.Translations.Label_FeedbackLoading);
                this.receivedOverviewList = await new PortfolioDataProvider().GetReceivedOverviewList(this.fromSelectedDateTime, this.toSelectedDateTime);
                this.ReceivedOverviewListView.IsVisible = false;

                // imagepathList maps overview ID to image path. Applying it before the fill step
                // keeps paths chosen on earlier loads, since the fill only touches entries whose
                // path is still null or empty.
                if (this.imagepathList != null)
                {
                    foreach (var image in this.imagepathList)
                    {
                        // If several entries share an ID, only the first of them receives the
                        // stored path.
                        var rl = this.receivedOverviewList.Where(RL => RL.ID == image.Key).FirstOrDefault();

                        if (rl != null)
                        {
                            rl.PortfolioImagePath = image.Value;
                        }
                    }
                }

                // Standard images are assigned only when photo permission is already granted or is
                // granted by the request that follows. If it is denied, entries without a stored
                // path keep an empty path.
                var photoPersmissionStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Photos);
                if (photoPersmissionStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    var requestPersmission = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(new Plugin.Permissions.Abstractions.Permission[] { Plugin.Permissions.Abstractions.Permission.Photos });
                    if(requestPersmission[Plugin.Permissions.Abstractions.Permission.Photos] == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        this.FillEmptiesWithStandarImages();
                    }
                }
                else
                {
                    this.FillEmptiesWithStandarImages();
                }

                // The list is bound only after the image paths are filled, so the first render
                // already shows them.
                this.ReceivedOverviewListView.ItemsSource = this.receivedOverviewList;
                this.HideActivityIndicator();

                // The null-conditional check makes a null result count as empty, which shows the
                // no-overviews state.
                if (this.receivedOverviewList?.Count > 0)
                {
                    this.NoOverviewsLabel.IsVisible = false;
                    this.ReceivedOverviewLabel.IsVisible = true;
                    this.ReceivedOverviewListView.IsVisible = true;
                    
                    this.SetBottomButtonEnable();

                    // Only the presence of the key is checked, not its value. Because the key is
                    // written on every load that has results, the layout appears once and stays
                    // hidden on all later loads.
                    if (!Application.Current.Properties.ContainsKey("ShowSwipeSuggestionLayout"))
                    {
                        //shows the suggestion layout on first access
                        this.SwipeSugestionLayout.IsVisible = true;
                    }
                    else
                    {
                        this.SwipeSugestionLayout.IsVisible = false;
                    }
                    Application.Current.Properties["ShowSwipeSuggestionLayout"] = false;
                    // Saving persists the flag across app restarts.
                    await Application.Current.SavePropertiesAsync();
                }
                else
                {
                    this.NoOverviewsLabel.IsVisible = true;
                    this.ReceivedOverviewLabel.IsVisible = false;
                    this.ReceivedOverviewListView.IsVisible = false;
                    this.SetBottomButtonDisable();
                }
                
                //hides the close topmost button on the suggestion layout, since it's multifunctional
                this.CloseButton.IsVisible = !this.SwipeSugestionLayout.IsVisible;
            }
        }

        /// <summary>
        /// Gives each entry without an image path one of StandardImages, chosen by the entry's
        /// position in the list, so the images repeat in order when the list is longer than
        /// StandardImages.
        /// </summary>
        private void FillEmptiesWithStandarImages()
        {
            foreach (var rl in this.receivedOverviewList)
            {
                if (string.IsNullOrEmpty(rl.PortfolioImagePath))
                {
                    var i = this.receivedOverviewList.IndexOf(rl);
                    // For example, with 4 standard images the entry at index 6 gets 6 % 4 = 2, the
                    // third image.
                    if (i > this.StandardImages.Count - 1)
                    {
                        i = i % this.StandardImages.Count;
                    }

                    var standardImage = this.StandardImages[i];
                    var folder = DependencyService.Get<IFileHelper>().GetStandardImagesAttachmentFolder();

                    var fullpath = System.IO.Path.Combine(folder, standardImage);

                    rl.PortfolioImagePath = fullpath;

                    // Paths assigned here are stored in the dictionary, so the next load reuses
                    // the same images instead of choosing them again.
                    if(this.imagepathList == null)
                    {
                        this.imagepathList = new Dictionary<string, string>();
                    }

                    // Updating an existing key rather than adding a new one avoids a duplicate-key
                    // exception when an ID is already present.
                    if (imagepathList.ContainsKey(rl.ID))
                    {
                        this.imagepathList[rl.ID] = fullpath;
                    }
                    else
                    {
                        this.imagepathList.Add(rl.ID, fullpath);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a month number from 1 to 12 to its translated name; any other value returns an
        /// empty string.
        /// </summary>
        private string GetMonthName(int month)
        {
            switch(month)
            {
                case 1:
                    return Translations.Translations.Label_January;
                case 2:
                    return Translations.Translations.Label_February;
                case 3:
                    return Translations.Translations.Label_March;
                case 4:
                    return Translations.Translations.Label_April;
                case 5:
                    return Translations.Translations.Label_May;
                case 6:
                    return Translations.Translations.Label_June;
                case 7:
                    return Translations.Translations.Label_July;
                case 8:
                    return Translations.Translations.Label_August;
                case 9:
                    return Translations.Translations.Label_September;
                case 10:
                    return Translations.Translations.Label_October;
                case 11:
                    return Translations.Translations.Label_November;
                case 12:
                    return Translations.Translations.Label_December;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Dismisses the suggestion layout and brings back the close button that was hidden while
        /// the layout was shown.
        /// </summary>
        private void SwipeSuggestionLayout_Tapped(object sender, EventArgs e)
        {
            this.SwipeSugestionLayout.IsVisible = false;
            this.CloseButton.IsVisible = true;
        }
    }
}
