/*
 * Lets the user choose a single recipient and then continues into either the compliment flow or
 * the give-feedback flow, depending on the mode passed to the constructor. Tapping the placeholder
 * opens `SelectRecipient` with this page as its delegate. The chosen contact arrives back through
 * `ContactsSelected` and is stored in `SelectedContact`. The Next button refuses to continue until
 * a contact has been stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireDor.Extensions;
using BrireDor.Models;
using BrireDor.Models.Temp;
using BrireDor.Screens.GiveFeedback;
using BrireDor.Translations;
using BrireDor.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Newtonsoft.Json.JsonConvert;

namespace BrireDor.Screens.Compliments
{
    public partial class HandoutCompliment : BasePage, ISelectRecipientDelegate
    {
        #region Variables

        /// <summary>
        /// Null until a recipient is chosen; it is also passed back to `SelectRecipient` each time
        /// that page opens.
        /// </summary>
        Contact SelectedContact;
        bool isGiveFeedBackMode;

        #endregion

        #region Constructor

        /// <summary>
        /// With the default `false`, the page uses its compliment texts. Feedback mode replaces the
        /// placeholder, title and header texts.
        /// </summary>
        public HandoutCompliment(bool isGiveFeedBackMode = false)
		{
			InitializeComponent();

            NavigationBarVisible = true;
            this.isGiveFeedBackMode = isGiveFeedBackMode;
            ButtonNext.Clicked += ButtonNext_Clicked;
            LabelPlaceholder.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => PlaceholderTapped())
            });

            if (isGiveFeedBackMode)
            {
                LabelPlaceholder.Text = Translations.Translations.Label_SerachColleague;
                Title = Translations.Translations.Label_GiveFeeback;
                ContactHeader.Text = Translations.Translations.Label_WhoGiveFeedback;
            }
        }


        #endregion

        #region Navigation

        public override void ButtonBack_Clicked(object sender, EventArgs e)
        {
            // The overview presents this page modally, so going back closes the whole modal.
            Navigation.PopModalAsync();
        }

        void ButtonNext_Clicked(object sender, EventArgs e)
        {
            // Without a recipient, an error banner is shown and the page does not navigate.
            if (SelectedContact == null)
            {
                DisplayErrorBanner(Translations.Translations.ErrorMessageNoRecipientSelected);
                return;
            }

            if (isGiveFeedBackMode)
            {
                // In feedback mode, the current profile's email becomes the reviewer, and the
                // selected contact becomes the recipient.
                var message = new GiveFeedbackMessage
                {
                    FeedbackMessage = new Message
                    {
                        ReviewerEmail = BrireDor.Models.Profile.Current().Email
                    },
                    ToContact = SelectedContact
                };

                Navigation.PushAsync(new BrireDor.Screens.GiveFeedback.FeedbackAboutPage(message));
            }
            else
            {
                // In compliment mode, the sender is built from the current profile's name and
                // email.
                Compliment compliment = new Compliment
                {
                    FromContact = new Contact
                    {
                        Name = Models.Profile.Current().Name,
                        Email = Models.Profile.Current().Email
                    },
                    ToContact = SelectedContact
                };

                Navigation.PushAsync(new SelectComplimentType(compliment));
            }
        }

        #endregion

        #region Contact Selection

        public void ContactsSelected(List<Contact> contacts)
        {
            // An empty selection keeps the previous recipient. Otherwise only the first contact is
            // used, and hiding the banner clears any earlier no-recipient error.
            if (contacts.Any())
            {
                HideBanner();

                SelectedContact = contacts[0];
                LabelPlaceholder.Text = SelectedContact.Name;
                LabelPlaceholder.TextColor = (Color)Application.Current.Resources["ColorText"];
            }
        }

        void PlaceholderTapped()
        {
            SelectRecipient selectRecipientPage = new SelectRecipient(isGiveFeedBackMode, SelectedContact);
            // Registering this page as the delegate is what routes the user's choice back into
            // `ContactsSelected`.
            selectRecipientPage.Delegate = this;

            Navigation.PushModalAsync(selectRecipientPage);
        }

        #endregion
    }
}
