/*
 * Shows the questionnaire attached to a selected message and submits the user's answers. If the
 * message has no questionnaire items yet, they are fetched from a service before being rendered in
 * the questionnaire layout. The send button starts disabled through a tag, and the layout's enable
 * event switches it on. Clicks then collect answers and check mandatory ones. Valid answers are
 * posted with the message id. On success the page is replaced by a confirmation page; otherwise an
 * error banner is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrireDor.Models;
using BrireDor.Screens.Common;
using BrireDor.Services;
using BrireDor.Translations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrireDor.Helpers;

namespace BrireDor.Screens.Messages
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class QuestionnarieFeedbackPage : BasePage
  {
    private ListViewItem<Message> SelectedMessage;
    private const string Enabled = "Enabled";
    private const string Disabled = "Disabled";

    public QuestionnarieFeedbackPage(ListViewItem<Message> selectedMessage)
    {
      SelectedMessage = selectedMessage;

      InitializeComponent();
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();

      LoadQuestionnaireData();

      ToMailLabel.Text = SelectedMessage.Title;
      ToImage.Source = SelectedMessage.ImageURL;
      SubjectLabelView.Text = SelectedMessage.Model.Subject;

      // The click handler checks this tag, not IsEnabled, so resetting it here makes clicks do
      // nothing until the layout raises its enable event.
      BindableProperties.SetTag(ButtonGiveCompliment, Disabled);
    }

    public async void LoadQuestionnaireData()
    {
      // The comparison is false when Questionnaire or Items is null or empty, so any of these
      // cases triggers a fetch.
      if (!(SelectedMessage.Model.Questionnaire?.Items?.Count > 0))
      {
        DisplayActivityIndicator(Translations.Translations.LabelLoading);

        var questionnaireResult = await ServiceFactory.GetQuentionnarieItems(SelectedMessage.Model.QuestionnaireId).GetRequest();
        SelectedMessage.Model.Questionnaire = (Questionnaire)questionnaireResult.ResultData;

        HideActivityIndicator();
      }

      QuestionnaireLayout.EnableSendButtonEvent += EnableBottomButton;
      QuestionnaireLayout.HideErrorBanner += HideErrorBanner;
      QuestionnaireLayout.RenderElements(SelectedMessage.Model.Questionnaire.Items);
    }

    private void EnableBottomButton()
    {
      // Unsubscribing makes one subscription enable the button only once.
      QuestionnaireLayout.EnableSendButtonEvent -= EnableBottomButton;
      BindableProperties.SetTag(ButtonGiveCompliment, Enabled);
      ButtonGiveCompliment.IsEnabled = true;
      ButtonGiveCompliment.BackgroundColor = (Color)Application.Current.Resources["ColorPrimary"];
    }

    private void HideErrorBanner()
    {
      HideBanner();
    }

    async void CloseTapped(object sender, EventArgs e)
    {
      await Navigation.PopAsync();
    }

    void ButtonGiveCompliment_Clicked(object sender, EventArgs e)
    {
      if (string.Equals(BindableProperties.GetTag(ButtonGiveCompliment), Enabled))
      {
        // Item1 holds the collected answers, and Item2 tells whether every mandatory answer is
        // filled.
        var result = QuestionnaireLayout.GetFilledAnswersWithMandtoryChecking();

        if (result.Item2)
        {
          HideBanner();
          SendQuestionnaireFeedback(result.Item1);
        }
        else
        {
          DisplayErrorBanner(Translations.Translations.MessagesErrorMessages);
        }
      }
    }

    private async void SendQuestionnaireFeedback(List<Object> answers)
    {
      DisplayActivityIndicator(Translations.Translations.LabelSending);

      // The anonymous object is the posted body, pairing the message id with the answers as an
      // array.
      var answeredQuestionnarie = new { MessageId = SelectedMessage.Model.Id, Answers = answers.ToArray() };

      var serviceResult = await ServiceFactory.GetQuestionnaireReviewService().PostRequest(answeredQuestionnarie);

      HideActivityIndicator();

      if (string.IsNullOrEmpty(serviceResult.ErrorMessage))
      {
        // Popping without animation while pushing the confirmation page swaps this page for it.
        await Task.WhenAll(
          Navigation.PopAsync(animated: false),
          Navigation.PushAsync(new MessageSentPage(Translations.Translations.LabelYourFeedbackHasBeenSent, false, false))
        );

      }
      else
      {
        // An empty or null error message counts as success; anything else is shown to the user.
        DisplayErrorBanner(serviceResult.ErrorMessage);
      }
    }
  }
}
