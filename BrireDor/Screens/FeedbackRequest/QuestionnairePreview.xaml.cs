/*
 * Shows a questionnaire's name and rendered items on a modal page. Choosing it invokes the
 * caller's callback with that questionnaire and then pops the modal. The back button pops it
 * without invoking the callback.
 */
using System;
using BrireDor.Models;
using BrireDor.Services.DataProviders;
using BrireDor.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.FeedbackRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionnairePreview : BasePage
    {
        /// <summary>
        /// The caller's selection callback. It may be null, in which case choosing only dismisses
        /// the page.
        /// </summary>
        private Action<Questionnaire> Delegate { get; set; }
        private Questionnaire Questionnaire { get; set; }

        public QuestionnairePreview(Questionnaire questionnaire, Action<Questionnaire> QuestionnairePreviewDelegate)
        {
            InitializeComponent();

            Questionnaire = questionnaire;
            Delegate = QuestionnairePreviewDelegate;

            LabelQuestionnaireName.Text = questionnaire.Name;

            // Questions and categories
            FeedbackStackLayout.RenderElements(questionnaire.Items);

            ButtonBack.Clicked += ButtonBack_Clicked;

            ButtonChooseQuestionnaire.Clicked += ButtonChooseQuestionnaire_Clicked;
        }

        #region event overrides

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void SetStatusBarColor()
        {
            // Sets the status bar to the application resource named ProgressBarTransperent instead
            // of the base color.
            DependencyService.Get<BrireDor.Services.DependencyServices.IStatusBar>()
                             .SetStatusBar((Color)Application.Current.Resources["ProgressBarTransperent"]);
        }

        #endregion

        #region event handlers

        public override async void ButtonBack_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        private void ButtonChooseQuestionnaire_Clicked(object sender, EventArgs e)
        {
            // Invoke delegate with selected questionnaire and dismiss this screen - return back to Select questionnaire.
            Delegate?.Invoke(Questionnaire);

            // Reuses the back handler to pop the modal. The callback has already run, so the
            // caller receives the choice before the page closes.
            ButtonBack_Clicked(sender, e);
        }

        #endregion
    }
}
