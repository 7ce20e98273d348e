/*
 * Lets a user ask for a password reset for a chosen environment. The two-argument constructor
 * chains to the parameterless one, which wires the buttons, and then fills in the email and stores
 * the environment. Reset checks connectivity, posts the email and the current UI language to that
 * environment's host, and on success pushes a confirmation page. Cancel and back close the modal
 * page.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using BrireDor.Models;
using BrireDor.Services;
using BrireDor.Translations;
using BrireDor.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.Profile
{
    public partial class PasswordReset : BasePage
    {
        /// <summary>
        /// Only the two-argument constructor sets this, and AttemptPasswordReset reads its Host.
        /// </summary>
        private Models.Environment selectedEnvironment;

        public PasswordReset()
        {
            InitializeComponent();

            ButtonResetPassword.Clicked += ButtonResetPassword_Clicked;
            ButtonCancel.Clicked += ButtonCancel_Clicked;
        }

        public override void ButtonBack_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        public PasswordReset(Models.Environment selectedEnvironment, string email) : this()
        {
            EntryEmail.Text = email;
            this.selectedEnvironment = selectedEnvironment;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        //Private methods   
        private async void ButtonResetPassword_Clicked(object sender, EventArgs e)
        {
            if (!InternetConnectionAvailable) return;

            await AttemptPasswordReset(EntryEmail.Text, selectedEnvironment);
        }

        private async Task AttemptPasswordReset(string email, Models.Environment environment)
        {           
            DisplayActivityIndicator(Translations.Translations.LabelLoading);

            // For example, an en-US UI culture yields "en".
            var languageId = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            var passwordResetService = ServiceFactory.GetPasswordResetService(environment.Host);

            var commandBody = new
            {
                email = email,
                languageId = languageId
            };

            var result = await passwordResetService.PostRequest(commandBody);

            // Hidden before the branch so the indicator clears on both success and failure.
            HideActivityIndicator();

            if (result.Success())
            {
                await ShowSuccessScreen();
            }
            else
            {
                DisplayErrorBanner(Translations.Translations.ErrorMessagePasswordResetFailed);
            }
        }

        private async Task ShowSuccessScreen()
        {
            // Reads EntryEmail.Text again rather than the email argument, so any edit made during
            // the request is what the next page receives.
            await Navigation.PushAsync(new EmailSent(EntryEmail.Text));
        }

        private void ButtonCancel_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
