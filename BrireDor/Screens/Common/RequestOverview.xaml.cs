/*
 * Shows a summary of a feedback draft and sends it when the user presses Send. The page runs in
 * one of two modes, chosen by which constructor argument is non-null. A MultiReviewerRequest means
 * a feedback request to one or more reviewers; otherwise a GiveFeedbackMessage means feedback for
 * a single contact. The constructor fills the reviewer rows and shows or hides sections for the
 * mode. The Send handler then calls the matching send method, which posts through a ServiceFactory
 * service and either pushes a confirmation page or shows an error banner.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrireDor.Models;
using BrireDor.Models.Temp;
using BrireDor.Services;
using BrireDor.Services.DataProviders;
using BrireDor.Translations;
using BrireDor.UI;

namespace BrireDor.Screens.Common
{
    public partial class RequestOverview : BasePage
    {
        private MultiReviewerRequest Draft { get; set; }
        private Models.Temp.GiveFeedbackMessage giveFeedbackMessageDraft;
        private bool IsRequestFeedbackMode { get; set; }

        /// <summary>
        /// Request mode applies whenever requestFeedbackDraft is non-null. In the other mode
        /// giveFeedbackMessageDraft must be non-null, because GiveFeedbackLayout and
        /// SendGiveFeedback read its members.
        /// </summary>
        public RequestOverview(MultiReviewerRequest requestFeedbackDraft = null, GiveFeedbackMessage giveFeedbackMessageDraft = null)
        {
            Draft = requestFeedbackDraft;
            this.giveFeedbackMessageDraft = giveFeedbackMessageDraft;
            IsRequestFeedbackMode = Draft != null;
            // In give-feedback mode the binding context is null, so GiveFeedbackLayout fills the
            // labels by hand.
            BindingContext = Draft;
            InitializeComponent();
            NavigationBarVisible = true;
            ButtonSend.Clicked += ButtonSend_ClickedAsync;

            if (IsRequestFeedbackMode)
            {
                foreach (Contact contact in Draft.Reviewers)
                {
                    // Each reviewer gets its own row of height 68, added in the order of
                    // Draft.Reviewers.
                    ReviewerStackLayout.Children.Add(new ListViewItemGrid(ListViewItem<Contact>.FromContact(contact), 68));
                }

                // Ad-hoc requests carry a typed question instead of a questionnaire. The
                // questionnaire and personal-message sections are hidden, and the subject header
                // is relabelled as the question.
                QuestionnaireRibbon.IsVisible = !Draft.Request.IsAdHoc;
                QuestionnaireGrid.IsVisible = !Draft.Request.IsAdHoc;
                SubjectHeader.Text = Draft.Request.IsAdHoc ? Translations.Translations.LabelYourQuestion : Translations.Translations.LabelSubject;
                PersonalMessageRibbon.IsVisible = !Draft.Request.IsAdHoc;
                PersonalMessageLabel.IsVisible = !Draft.Request.IsAdHoc;


            }
            else
            {
                GiveFeedbackLayout();
            }
        }

        /// <summary>
        /// The activity indicator stays up until the chosen send method finishes, including its
        /// navigation or error banner.
        /// </summary>
        private async void ButtonSend_ClickedAsync(object sender, EventArgs e)
        {
            DisplayActivityIndicator(Translations.Translations.LabelSending);

            if (IsRequestFeedbackMode)
            {
                await SendRequestFeeback();
            }
            else
            {
                await SendGiveFeedback();
            }

            HideActivityIndicator();
        }

        /// <summary>
        /// Reviewers are posted to one at a time. The overall result counts as a success if at
        /// least one post succeeds. For example, with three reviewers of whom two fail, RequestSent
        /// is still pushed. With no reviewers, or with every post failing, the fixed error banner
        /// is shown.
        /// </summary>
        private async Task SendRequestFeeback()
        {
            bool success = false;

            if (Draft.Request.IsAdHoc)
            {
                HttpOperation adHoc = ServiceFactory.GetAdHocRequestService();

                foreach (Contact reviewer in Draft.Reviewers)
                {
                    // The ad-hoc body sends the typed subject as the message body, with an empty
                    // file list.
                    RequestResult result = await adHoc.PostRequest(new { body = Draft.Request.Subject, to = reviewer.Email, files = new string[0] });

                    if (result.Success())
                    {
                        success = true;
                    }
                }
            }
            else
            {
                HttpOperation service = ServiceFactory.GetQuestionnaireRequestService();

                foreach (Contact reviewer in Draft.Reviewers)
                {

                    // A null or empty Message is sent as an empty string rather than null.
                    RequestResult res = await service.PostRequest(new { questionnaireID = Draft.Request.QuestionnaireId, to = reviewer.Email, message = Draft.Request.Subject, subject = string.IsNullOrEmpty(Draft.Request.Message) ? "" : Draft.Request.Message });

                    if (res.Success())
                    {
                        success = true;
                    }
                }
            }

            if (success)
            {
                await Navigation.PushAsync(new FeedbackRequest.RequestSent());
            }
            else
            {
                DisplayErrorBanner(Translations.Translations.ErrorMessageFeedbackRequestCouldNotBeSent);
            }
        }

        /// <summary>
        /// Makes a single post for the one recipient. On failure the banner shows the error text
        /// from the result rather than a fixed message.
        /// </summary>
        private async Task SendGiveFeedback()
        {
            HttpOperation service = ServiceFactory.GetQuestionnaireReviewService();

            Models.Profile current = Models.Profile.Current();
            // The receiver object is nested in the request body under the property name receiver.
            object receiver = new { receiverType = "professional", receiverId = giveFeedbackMessageDraft.ToContact.Id };

            object body = new { subject = giveFeedbackMessageDraft.FeedbackMessage.Subject,
                senderID = current.ID,
                questionnaireId = giveFeedbackMessageDraft.FeedbackMessage.QuestionnaireId,
                feedback = giveFeedbackMessageDraft.Answers.ToArray(), receiver };

            RequestResult result = await service.PostRequest(body);

            if (result.Success())
            {
                await Navigation.PushAsync(new MessageSentPage(Translations.Translations.LabelYourFeedbackHasBeenSent, true, false));
            }
            else
            {
                DisplayErrorBanner(result.ErrorMessage);
            }
        }

        /// <summary>
        /// Reuses the request layout for give-feedback mode. It relabels the headers, shows the
        /// questionnaire name and subject, and adds the single recipient row.
        /// </summary>
        private void GiveFeedbackLayout()
        {
            Title = Translations.Translations.Label_GiveFeeback;
            ButtonSend.Text = Translations.Translations.ButtonSend;

            QuestionnaireLabel.Text = giveFeedbackMessageDraft.FeedbackMessage.Questionnaire.Name;
            SubjectLabel.Text = giveFeedbackMessageDraft.FeedbackMessage.Subject;
            QuestionnaireHeader.Text = Translations.Translations.Label_FilledoutQuestionnaire;
            ReviewerHeader.Text = Translations.Translations.Label_FeedbackSentto;

            ReviewerStackLayout.Children.Add(new ListViewItemGrid(ListViewItem<Contact>.FromContact(giveFeedbackMessageDraft.ToContact), 68));

            // In give-feedback mode there is no personal message, so its ribbon is hidden.
            PersonalMessgaeRibbonLayout.IsVisible = false;

            // Swaps the grid rows so the subject (row 2) appears above the questionnaire (row 3).
            // ForceLayout then applies the new row positions.
            Grid.SetRow(QuestionnaireLayout, 3);
            Grid.SetRow(SubjectLayout, 2);

            MainLayout.ForceLayout();
        }
    }
}
