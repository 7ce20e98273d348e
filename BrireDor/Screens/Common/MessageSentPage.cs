/*
 * Shows the message given to the constructor and, when OK is tapped, closes itself by dismissing a
 * modal or popping the navigation stack, optionally popping one more page after the modal.
 */
using System;
using BrireDor.Translations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Analytics;

namespace BrireDor.Screens.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageSentPage : BasePage
    {
        private bool isPopModally;
        private bool isPopAgain;

        public MessageSentPage(string message, bool isPopModally = false, bool isPopAgain = false)
        {
            this.isPopModally = isPopModally;
            this.isPopAgain = isPopAgain;
            InitializeComponent();
            // MessageLabel exists only after InitializeComponent, so the text must be set after
            // that call.
            MessageLabel.Text = message;
        }

        async void ButtonOk_Clicked(object sender, System.EventArgs e)
        {
            if (isPopModally)
            {
                await Navigation.PopModalAsync(false);
                // isPopAgain only takes effect in the modal branch; it is ignored for non-modal
                // pages.
                if (isPopAgain)
                {
                    await Navigation.PopAsync();
                }
            }
            else
            {
                await Navigation.PopAsync();
            }
        }
    }
}
