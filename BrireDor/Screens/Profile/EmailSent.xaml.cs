/*
 * Confirms that a message went to the given address; the login button closes this modal page
 * without animation.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.Profile
{
    [XamlCompilation(XamlCompilationOptions.SkipDefaultCompilation)]
    public partial class EmailSent : BasePage
    {
        public EmailSent()
        {
            InitializeComponent();
            ButtonLogin.Clicked += ButtonLogin_Clicked;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before the label is
        /// filled.
        /// </summary>
        public EmailSent(string email) : this()
        {
            LabelEmail.Text = email;
        }

        private async void ButtonLogin_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync(false);
        }
    }
}
