/*
 * Shows one received feedback item (reviewer, date, content, reaction and the contacts it is
 * shared with) and lets the user react, share or unshare it. The constructor renders the passed
 * feedback once and, if it is unread, starts a mark-read request. Sharing goes through
 * SelectReceiverPage, whose callback sets IsReloadFeedback. Each later OnAppearing then fetches
 * the item again and rebuilds the shared-contact list. OnDelete posts an unshare request and, on
 * success, removes the row from selectedContacts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ImageCircle.Forms.Plugin.Abstractions;
using BrireDor.Extensions;
using BrireDor.Models;
using BrireDor.Screens.Common;
using BrireDor.Services;
using BrireDor.Services.DataProviders;
using BrireDor.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.Feedback
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackDetail : BasePage
    {
        /// <summary>
        /// The item being shown. ReloadFeedback replaces it with the item of the same Id from the
        /// full list, so later handlers act on that copy.
        /// </summary>
        private Models.Feedback feedback;
        /// <summary>
        /// Backing collection for SelectedPeopleListView. It is created only when there are shared
        /// contacts, and OnDelete removes rows from it.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ListViewItem<Contact>> selectedContacts;
        /// <summary>
        /// Set only by the share callback and read in ReloadFeedback on each appearance.
        /// </summary>
        private bool IsReloadFeedback;

        public FeedbackDetail(Models.Feedback feedback)
        {
            InitializeComponent();

            this.feedback = feedback;

            ButtonBack.Clicked += ButtonBack_Clicked;
            ShareButton.Clicked += ShareButton_Clicked;
            ReactButton.Clicked += ReactButton_Clicked;
            SelectedPeopleListView.ItemSelected += SelectedPeopleListView_ItemSelected;
            
            // Handlers are wired before rendering, which may also start the mark-read request.
            IntializeTheData();
        }

        private void IntializeTheData()
        {
            // Uses the "Email" image source when there is no reviewer or no avatar.
            FromImage.Source = feedback.Reviewer?.AvatarURI ?? "Email";
            FromMailLabel.Text = feedback.Reviewer?.Name ?? feedback.ReviewerEmail;
            // Formats as two-digit day, abbreviated month name and four-digit year in the UI
            // culture, or empty when there is no date.
            DateLabel.Text = feedback.Created?.ToString("dd MMM yyyy", CultureInfo.CurrentUICulture) ?? "";
            var elements = new List<QuestionnaireElement>();
            // Ad hoc feedback has no questionnaire, so its subject and comment are wrapped in a
            // text element and a text input element, and the score is added below them.
            if (feedback.IsAdHoc)
            {
                elements.Add(new QuestionnaireTextElement(feedback.Subject));
                elements.Add(new TextInputElement { Value = feedback.Comment });
                FeedbackStackLayout.RenderElements(elements);
                FeedbackStackLayout.AddScore(feedback.Score);
            }
            else
            {
                // Questionnaire feedback renders the questionnaire's own items under the subject
                // as a title.
                elements = feedback.Questionnaire.Items;
                FeedbackStackLayout.AddTitle(feedback.Subject);
                FeedbackStackLayout.RenderElements(elements);
            }

            if(!feedback.IsRead)
            {
                // Not awaited, so the page finishes rendering while the request runs.
                MarkFeedbackAsRead();
            }

            SetTheReactShareLayout();
        }

        private void SetTheReactShareLayout()
        {
            // Set the react layout
            ReactedLabel.IsVisible = feedback.Reaction!=null;

            // A null SharedWithContacts makes this comparison false, which hides the layout just
            // as an empty list does.
            if (feedback.SharedWithContacts?.Count > 0)
            {
                // A new collection is built on every call, so a reload replaces the rows instead
                // of appending to them.
                selectedContacts = new System.Collections.ObjectModel.ObservableCollection<ListViewItem<Contact>>();
                SharedImage.IsVisible = true;
                PeopleLayout.IsVisible = true;
                foreach (var sharedContact in feedback.SharedWithContacts)
                {
                    selectedContacts.Add(ListViewItem<Contact>.FromContact(sharedContact));
                }
                SelectedPeopleListView.ItemsSource = selectedContacts;
            }
            else
            {
                PeopleLayout.IsVisible = false;
                SharedImage.IsVisible = false;
            }
        }

        private void SelectedPeopleListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clears the selection straight away so a tapped row does not stay selected.
            SelectedPeopleListView.SelectedItem = null;
        }

        protected override async void OnAppearing()
        {
            // If feedback shared reload the feedback with actual users
            await ReloadFeedback();

            // If feedback reacted
            ReactedLabel.IsVisible = feedback.Reaction != null;
            // The base handler runs only after the awaited reload has finished.
            base.OnAppearing();
        }

        /// <summary>
        /// Does work only after a share. It fetches all received feedback and picks the item whose
        /// Id matches the current one.
        /// </summary>
        private async System.Threading.Tasks.Task ReloadFeedback()
        {
            if (IsReloadFeedback)
            {
                DisplayActivityIndicator(Translations.Translations.LabelLoading);

                var receivedFeedbackDataProvider = new ReceivedFeedbackDataProvider();
                var allFeedbacks = await receivedFeedbackDataProvider.GetAll();
                feedback = allFeedbacks.Where(FB => FB.Id == feedback.Id).FirstOrDefault();
                // The raw contacts are assigned here. SetTheReactShareLayout then replaces them
                // with wrapped rows when any exist.
                SelectedPeopleListView.ItemsSource = feedback.SharedWithContacts;

                SetTheReactShareLayout();

                HideActivityIndicator();

                // Not awaited. Scrolls to the end of the list so the shared people are in view.
                MainScrollView.ScrollToAsync(SelectedPeopleListView, ScrollToPosition.End, true);
            }
        }

        /// <summary>
        /// Chooses the ad hoc or the questionnaire mark-read service by feedback type and posts a
        /// null body.
        /// </summary>
        protected async void MarkFeedbackAsRead()
        {
            if (feedback.IsAdHoc)
            {
            await ServiceFactory.GetAdHocReviewMarkReadService(feedback).PostRequest(null);
            }
            else
            {
            await ServiceFactory.GetQuestionnaireReviewMarkReadService(feedback).PostRequest(null);
            }
        }

        private void ReactButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ReactFeedbackComplimentPage(feedback, null));
        }

        private void ShareButton_Clicked(object sender, EventArgs e)
        {
            // OnFeedbackShared is the callback that marks the page for reload on its next
            // appearance.
            var nextScreen = new SelectReceiverPage(feedback, OnFeedbackShared);
            // The modal is wrapped in a NavigationPage so it gets its own navigation stack.
            var navigationPage = new NavigationPage(nextScreen);
            Navigation.PushModalAsync(navigationPage);
        }

        private void OnFeedbackShared()
        {
            IsReloadFeedback = true;
        }

        /// <summary>
        /// Invoked from a row's menu item. Only a CommandParameter of type
        /// ListViewItem&lt;Contact&gt; is acted on.
        /// </summary>
        public async void OnDelete(object sender, EventArgs e)
        {
            var _sender = (MenuItem)sender;
            var selectedContact = _sender.CommandParameter as ListViewItem<Contact>;
            if (selectedContact != null)
            {
                // A row without a Model is sent as a group, and any other row as a user.
                var itemType = selectedContact.Model == null ? "group" : "user";
                var itemId = selectedContact.ID;
                var unShareContact = new { type = itemType, id = itemId };

                DisplayActivityIndicator(Translations.Translations.LabelSending);
                RequestResult result = null;
                if (feedback.IsAdHoc)
                {
                    result = await ServiceFactory.GetAdhocFeedbackUnShareService(feedback.Id).PostRequest(unShareContact);
                }
                else
                {
                    result = await ServiceFactory.GetQuestionnaireFeedbackUnShareService(feedback.Id).PostRequest(unShareContact);
                }

                // A null result counts as success, the same as an empty error message.
                if (result == null || String.IsNullOrEmpty(result.ErrorMessage))
                {
                    selectedContacts.Remove(selectedContact);
                    SelectedPeopleListView.ItemsSource = selectedContacts;
                }
                else
                {
                    DisplayErrorBanner(result.ErrorMessage);
                }

                // The indicator is hidden on both the success path and the error path.
                HideActivityIndicator();
            }
        }
    }
}
