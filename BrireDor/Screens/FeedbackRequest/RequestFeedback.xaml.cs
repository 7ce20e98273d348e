/*
 * Starts a feedback request by collecting reviewers. Tapping the placeholder opens a modal
 * SelectReceiverPage, which hands the chosen contacts back through ContactsSelected. SetReviewers
 * keeps Draft.Reviewers, the displayed list and the hint visibility in step, both for picked
 * contacts and for removed ones. Next requires at least one reviewer and passes the draft on to
 * SelectQuestionnaire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireDor.Extensions;
using BrireDor.Models;
using BrireDor.Screens.Common;
using BrireDor.Translations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.FeedbackRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestFeedback : BasePage, ISelectRecipientDelegate
    {
        /// <summary>
        /// A new draft for each page instance. It is passed forward and filled in by later pages.
        /// </summary>
        private MultiReviewerRequest Draft = new MultiReviewerRequest();
        /// <summary>
        /// What the list shows. It mirrors Draft.Reviewers through SetReviewers.
        /// </summary>
        private ObservableItemCollection<Contact> SelectedContacts = new ObservableItemCollection<Contact>();

        public RequestFeedback()
        {
            InitializeComponent();

            ListView.ItemsSource = SelectedContacts;

            NavigationBarVisible = true;

            ButtonNext.Clicked += ButtonNext_Clicked;
            ListView.ItemTapped += ListView_ItemTapped;

            LabelPlaceholder.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => PlaceholderTapped()) });
        }

        #region event handlers

        public override async void ButtonBack_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        private async void ButtonNext_Clicked(object sender, EventArgs e)
        {
            // If no reviews selected - show error
            if (Draft.Reviewers == null || Draft.Reviewers.Count < 1)
            {
                DisplayErrorBanner(Translations.Translations.ErrorMessageNoRecipientSelected);
                return;
            }

            // If reviews selexted, got to select questionnaire page
            await Navigation.PushAsync(new SelectQuestionnaire(Draft, null));
        }

        #endregion

        #region IDelegates

        /// <summary>
        /// Callback from the contact picker.
        /// </summary>
        public void ContactsSelected(List<Contact> contacts)
        {
            SetReviewers(contacts);
        }

        #endregion

        /// <summary>
        /// For example, with 2 reviewers the banner and hint are hidden and the selected-persons
        /// label is shown. With 0 reviewers the hint is shown and the label is hidden.
        /// </summary>
        void SetReviewers(List<Contact> reviewers)
        {
            Draft.Reviewers = reviewers;
            if (reviewers.Count > 0) HideBanner();

            HintLayout.IsVisible = reviewers.Count == 0;
            LabelSelectedPersons.IsVisible = reviewers.Count > 0;
            SelectedContacts.SetRange(reviewers);
        }

        protected virtual void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ListView.SelectedItem = null;
        }

        void PlaceholderTapped()
        {
            // The current selection is passed so the picker opens with it already chosen.
            var nextScreen = new BrireDor.Screens.Common.SelectReceiverPage(SelectedContacts.ToList(), ContactsSelected, Translations.Translations.LabelSearchColleaguesOrEmailAddresses);

            Navigation.PushModalAsync(nextScreen);
        }

        /// <summary>
        /// The button's ClassId carries a reviewer's email. The first reviewer with that email is
        /// removed.
        /// </summary>
        void Handle_RemoveReviewerClicked(object sender, System.EventArgs e)
        {
            // Checks for the exact Button type, so subclasses of Button are ignored.
            if (sender.GetType() == typeof(Button))
            {
                Button senderObject = sender as Button;
                foreach (Contact x in Draft.Reviewers)
                {
                    if (x.Email.Equals(senderObject.ClassId))
                    {
                        Draft.Reviewers.Remove(x);
                        // Breaking out right after removing avoids continuing the foreach over a
                        // list that has just been modified, which would throw.
                        break;
                    }
                }
                SetReviewers(Draft.Reviewers);
            }
        }
    }
}
