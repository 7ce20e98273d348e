using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrireDor.Screens.Common;
using BrireDor.Translations;
using BrireDor.Helpers;
using BrireDor.Models.Temp;
using BrireDor.Models;

namespace BrireDor.Screens.GiveFeedback
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackAboutPage : BasePage
    {
        private GiveFeedbackMessage GiveFeedbackMessageDraft;

        #region CONSTRUCTORS

        /// <summary>
        /// Constructor de la vista
        /// </summary>
		public FeedbackAboutPage (GiveFeedbackMessage giveFeedbackMessageDraft)
		{
            // The draft and its FeedbackMessage must not be null, because text changes write into
            // them.
            GiveFeedbackMessageDraft = giveFeedbackMessageDraft;
            InitializeComponent();
            NavigationBarVisible = true;
            // The page starts with Next disabled until the subject entry gets text.
            NextButton.SetTag("Disabled");
        }

        #endregion

        #region BUTTON METHODS

        /// <summary>
        /// Método que se lanza al pulsar sobre el botón siguiente
        /// </summary>
        /// <param name="sender">Objeto que lanza el evento</param>
        /// <param name="e">Argumentos del evento</param>
        private void NextButton_Clicked(object sender, System.EventArgs e)
        {
            // The tag, not IsEnabled, gates navigation, so the button stays tappable while
            // disabled and such taps do nothing.
            if (string.Equals(NextButton.GetTag(), "Enabled"))
            {
                Navigation.PushAsync(new SelectQuestionnaire(null, GiveFeedbackMessageDraft));
            }
        }

        #endregion

        #region HELPER METHODS

        /// <summary>
        /// Cuando se produce un cambio en el contenido del control
        /// </summary>
        /// <param name="sender">Objeto que lanza el evento</param>
        /// <param name="e">Argumentos del evento</param>
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The subject is stored on every change, even when empty, so the draft always holds
            // the current entry text.
            GiveFeedbackMessageDraft.FeedbackMessage.Subject = e.NewTextValue;


            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                NextButton.SetTag("Disabled");
                NextButton.BackgroundColor = (Color)App.Current.Resources["DisabledButtonColor"];
            }
            else
            {
                // Colour and tag change only when the text goes from empty to non-empty, so later
                // keystrokes leave the enabled state as it is.
                if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue))
                {
                    NextButton.SetTag("Enabled");
                    NextButton.BackgroundColor = (Color)App.Current.Resources["ColorPrimary"];
                }
            }

        }

        #endregion

    }
}
