/*
 * Lets the user pick one of three compliment type buttons, which sets Draft.Type and highlights
 * that button. Next refuses to continue without a selection; otherwise it pushes EnterMessage with
 * this page as its delegate. When the message comes back through MessageEnteredAsync, the draft's
 * recipient id, type string, comment, and voice and edit flags are posted. Success pushes
 * ComplimentSent, and failure shows a banner.
 */
using System.Threading.Tasks;
using BrireDor.Models;
using BrireDor.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.Compliments
{
    [XamlFilePath("Screens/Compliments/SelectComplimentType.xaml")]
    public partial class SelectComplimentType : BasePage, IEnterMessageDelegate
    {
        /// <summary>
        /// Compliment being built; its Type and Comment are filled in here, and its ToContact
        /// supplies the recipient id.
        /// </summary>
        private Compliment Draft { get; set; }

        /// <summary>
        /// True only when the last handled button was one of the three known types; Next checks it.
        /// </summary>
        private bool ComplimentSelected { get; set; }

		public SelectComplimentType(Compliment draft)
		{
			InitializeComponent();
			Draft = draft;
			NavigationBarVisible = true;

			ButtonNext.Clicked += ButtonNext_Clicked;
			ButtonThumbsUp.Clicked += ButtonComplimentType_Clicked;
			ButtonFlowers.Clicked += ButtonComplimentType_Clicked;
			ButtonChampagne.Clicked += ButtonComplimentType_Clicked;
		}

		void ButtonNext_Clicked(object sender, System.EventArgs e)
		{
			if (!ComplimentSelected)
			{
				DisplayErrorBanner(Translations.Translations.ErrorMessageNoComplimentTypeSelected);
				return;
			}

			Navigation.PushAsync(new EnterMessage(this, new EnterMessageOptions()
			{
				PageTitle = Translations.Translations.NavigationBarGiveCompliment,
				TitleText = Translations.Translations.LabelWriteSomethingNice,
                PlaceholderText = Translations.Translations.LabelWriteYourCompliment
			}, Draft));
		}

		public async Task MessageEnteredAsync(string message, bool is_voice_used, bool text_edited)
		{
			DisplayActivityIndicator(Translations.Translations.LabelSending);

			Draft.Comment = message;

			var request = ServiceFactory.GetComplimentsService();
            // is_voice_used and text_edited are forwarded unchanged as voiceToText and
            // editedManually.
            var response = await request.PostRequest(new { 
                contactHash = Draft.ToContact.Id, complimentType = Compliment.TypeAsString(Draft.Type), comment = Draft.Comment, voiceToText = is_voice_used, editedManually = text_edited});
			// The indicator is hidden before the result is checked, so it closes on both outcomes.
			HideActivityIndicator();

			if (response.Success())
			{
				await Navigation.PushAsync(new ComplimentSent());
			}
			else
			{
				DisplayErrorBanner(Translations.Translations.ErrorMessageComplimentSubmitFailed);
			}
		}

		void ButtonComplimentType_Clicked(object sender, System.EventArgs e)
		{
			// Exact type match: only a sender whose runtime type is Button is handled, not a
			// subclass.
			if (sender.GetType()
			          .Equals(typeof(Button)))
			{
				MarkButtonAsSelected((Button)sender);
			}
		}

		void MarkButtonAsSelected(Button button)
		{
			// The flag is cleared first and all three images are reset to unselected, so at most
			// one button is highlighted at a time.
			ComplimentSelected = false;

			ButtonThumbsUp.Image = "Compliment_thumbsup";
			ButtonFlowers.Image = "Compliment_flowers";
			ButtonChampagne.Image = "Compliment_champagne";

			if (button.Equals(ButtonThumbsUp))
			{
				Draft.Type = ComplimentType.ThumbsUp;
				ButtonThumbsUp.Image = "Compliment_thumbsup_selected";
			}
			else if (button.Equals(ButtonFlowers))
			{
				Draft.Type = ComplimentType.Flowers;
				ButtonFlowers.Image = "Compliment_flowers_selected";
			}
			else if (button.Equals(ButtonChampagne))
			{
				Draft.Type = ComplimentType.Champagne;
				ButtonChampagne.Image = "Compliment_champagne_selected";
			}
			else
			{
				// An unrecognized button leaves ComplimentSelected false, all images unselected
				// and Draft.Type unchanged.
				return;
			}

			// Clears any banner, such as the no-selection error shown by Next.
			HideBanner();

			ComplimentSelected = true;
		}
    }
}
