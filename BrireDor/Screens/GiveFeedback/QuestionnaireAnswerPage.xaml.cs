/*
 * Shows a questionnaire's items so the user can answer them, then passes the filled feedback draft
 * on to RequestOverview. The constructor hands the items to FeedbackStackLayout and wires its
 * events. When the layout raises its enable event, the complete button gets an "Enabled" tag. Only
 * then does a click collect the answers and check them before navigating.
 */
using System;
using System.Collections.Generic;

using BrireDor.Effects;
using BrireDor.Helpers;
using BrireDor.Models;
using BrireDor.Models.Temp;
using BrireDor.Screens.Common;
using BrireDor.Services.DependencyServices;
using BrireDor.UI;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.GiveFeedback
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionnaireAnswerPage : BasePage
    {
        Questionnaire questionnaire { get; set; }

        /// <summary>
        /// The same draft object is handed to RequestOverview once its questionnaire and answers
        /// have been filled in here.
        /// </summary>
        GiveFeedbackMessage giveFeedbackMessageDraft;

        List<Group> groups;

        public QuestionnaireAnswerPage(Questionnaire questionnaire, List<Group> groups, GiveFeedbackMessage giveFeedbackMessageDraft)
        {
            InitializeComponent();

            this.questionnaire = questionnaire;
            this.giveFeedbackMessageDraft = giveFeedbackMessageDraft;
            this.groups = groups;

            LabelQuestionnaireName.Text = questionnaire.Name;

            // The complete button does nothing until the layout raises EnableSendButtonEvent,
            // which runs EnableBottomButton.
            FeedbackStackLayout.EnableSendButtonEvent += EnableBottomButton;
            FeedbackStackLayout.HideErrorBanner += HideBanner;
            FeedbackStackLayout.RenderElements(questionnaire.Items);

            ButtonBack.Clicked += ButtonBack_Clicked;
            ButtonComplete.Clicked += ButtonComplete_Clicked;
        }

        protected override void SetStatusBarColor()
        {
            DependencyService
              .Get<IStatusBar>()
              .SetStatusBar((Color)Application.Current.Resources["ProgressBarTransperent"]);
        }

        public override void ButtonBack_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        async void ButtonComplete_Clicked(object sender, EventArgs e)
        {
            // The tag works as the enabled flag, so clicks before EnableBottomButton has run are
            // ignored.
            if (ButtonComplete.GetTag() == "Enabled")
            {
                (var answers, var isAllRequiredAnswersValidated) = FeedbackStackLayout.GetFilledAnswersWithMandtoryChecking();

                // If validation fails, the draft is left unchanged and the user stays on this page
                // with an error banner.
                if (isAllRequiredAnswersValidated)
                {
                    giveFeedbackMessageDraft.FeedbackMessage.Questionnaire = questionnaire;
                    giveFeedbackMessageDraft.Answers = answers;

                    await Navigation.PushAsync(new RequestOverview(null, giveFeedbackMessageDraft));
                }
                else
                {
                    DisplayErrorBanner(Translations.Translations.MessagesErrorMessages);
                }
            }
        }

        //Set Send Message based on selected Group
        void OnGroupSelected(Group group)
        {
            // Only the group id is set here; the draft keeps whatever questionnaire and answers it
            // already holds.
            giveFeedbackMessageDraft.FeedbackMessage.GroupId = group.Id;

            Navigation.PushAsync(new RequestOverview(null, giveFeedbackMessageDraft));
        }

        void EnableBottomButton()
        {
            // This tag is what ButtonComplete_Clicked checks, while the colour change only affects
            // how the button looks.
            ButtonComplete.SetTag("Enabled");

            ButtonComplete.BackgroundColor = (Color)Application.Current.Resources["ColorPrimary"];
        }
    }
}
