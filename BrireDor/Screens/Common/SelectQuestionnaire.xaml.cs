/*
 * Lets the user pick a questionnaire, or in request mode type a free-text question, and then
 * forwards the draft to the next screen. The constructor picks the mode from which draft is
 * non-null, wires the editor and list events, preselects any questionnaire already on the draft,
 * and starts an asynchronous load. LoadQuestionnaires keeps only questionnaires referenced by some
 * group. FilterQuestionnaires rebuilds VisibleQuestionnaires from the current selection and the
 * search text. ChooseQuestionnaire is where the selection, editor visibility and item template
 * change together, and the Next button routes according to the selection and the mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireDor.Extensions;
using BrireDor.Models;
using BrireDor.Models.Temp;
using BrireDor.Services.DataProviders;
using BrireDor.Translations;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.Common
{
    public partial class SelectQuestionnaire : BasePage
    {

        /// <summary>
        /// Minimum length of typed text accepted as a question when nothing is selected. With 1,
        /// any non-empty text passes.
        /// </summary>
        const int QuestionCharactersMin = 1;

        private MultiReviewerRequest feedbackRequestDraft = new MultiReviewerRequest();
        private Models.Temp.GiveFeedbackMessage giveFeedbackMessageDraft;

        private bool IsRequestFeedbackMode { get; set; }
        private List<Questionnaire> AllQuestionnaires = new List<Questionnaire>();
        private ObservableItemCollection<Questionnaire> VisibleQuestionnaires = new ObservableItemCollection<Questionnaire>();
        private Questionnaire selectedQuestionnaire;
        private List<Group> Groups;
        /// <summary>
        /// These two heights let the editor grow into the placeholder's space while focused and
        /// shrink back afterwards.
        /// </summary>
        private double InitialEditorHeight;
        private double TotalEditorHeight;

        public SelectQuestionnaire(MultiReviewerRequest feedbackRequestDraft = null, Models.Temp.GiveFeedbackMessage giveFeedbackMessageDraft = null)
        {
            InitializeComponent();

            // Give-feedback mode needs a non-null giveFeedbackMessageDraft, because its
            // FeedbackMessage is read right away.
            IsRequestFeedbackMode = feedbackRequestDraft != null;

            if (IsRequestFeedbackMode)
            {
                this.feedbackRequestDraft = feedbackRequestDraft;
                selectedQuestionnaire = feedbackRequestDraft.Request.Questionnaire;
            }
            else
            {
                this.giveFeedbackMessageDraft = giveFeedbackMessageDraft;
                selectedQuestionnaire = giveFeedbackMessageDraft.FeedbackMessage.Questionnaire;
                Title = Translations.Translations.Label_GiveFeeback;
                LabelPlaceholder.Text = Translations.Translations.Label_GiveFeedbackQuestionSearch;
                LabelFeebackTitle.Text = Translations.Translations.Lable_GiveFeedbackQuestion;
            }

            ListView.ItemsSource = VisibleQuestionnaires;
            NavigationBarVisible = true;

            InitialEditorHeight = EditorSearch.HeightRequest;
            // The focused height adds the placeholder label height and the stack spacing to the
            // editor height. For example, 40 + 20 + 6 gives 66.
            TotalEditorHeight = EditorSearch.HeightRequest + LabelPlaceholder.HeightRequest + StackLayout.Spacing;

            ButtonNext.Clicked += ButtonNext_Clicked;
            ListView.ItemTapped += ListView_ItemTapped;
            EditorSearch.TextChanged += EditorSearch_TextChanged;
            EditorSearch.Focused += EditorMessage_Focused;
            EditorSearch.Unfocused += EditorMessage_Unfocused;

            LabelPlaceholder.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    PlaceholderTapped();
                })
            });

            // A preselected questionnaire is applied before loading starts, so the list shows only
            // that item while the load is still running.
            if (selectedQuestionnaire != null)
            {
                ChooseQuestionnaire(selectedQuestionnaire);
            }

            // The call is not awaited, so the constructor returns before any data arrives.
            LoadQuestionnaires();
        }

        private async void LoadQuestionnaires()
        {
            // Pull-to-refresh is switched on only so BeginRefresh shows the spinner. It is
            // switched off again on both exit paths.
            ListView.IsPullToRefreshEnabled = true;
            ListView.BeginRefresh();
            Groups = await new GroupDataProvider().GetAll();

            // The status string sent to the provider depends on the mode: "requested" or
            // "unrequested".
            List<Questionnaire> questionnaires = await new QuestionnaireDataProvider().GetQuestionaries(IsRequestFeedbackMode ? "requested" : "unrequested");


            // If either fetch returns null, the error banner is shown and the list keeps whatever
            // it held before.
            if (Groups == null || questionnaires == null)
            {
                DisplayErrorBanner(Translations.Translations.ErrorMessageFetchQuestionnairesFailed);
                ListView.EndRefresh();
                ListView.IsPullToRefreshEnabled = false;
                return;
            }
            else
            {
                // Questionnaire IDs from all groups are collected and de-duplicated, and
                // questionnaires not in that set are dropped. For example, groups [a,b] and [b,c]
                // give {a,b,c}, so questionnaire d is removed.
                List<string> questionnaireIDS = new List<string>();

                foreach (Group group in Groups)
                {
                    questionnaireIDS.AddRange(group.QuestionnaireIds);
                }

                questionnaireIDS = questionnaireIDS.Distinct().ToList();

                questionnaires = questionnaires.Where(Q => questionnaireIDS.Contains(Q.Id)).ToList();

                // If nothing is left after filtering, AllQuestionnaires is not replaced and the
                // no-permission banner is shown.
                if (questionnaires?.Count > 0)
                {
                    AllQuestionnaires = questionnaires;
                    // Applies the current search text, so anything typed before the load finished
                    // is respected.
                    FilterQuestionnaires(EditorSearch.Text);
                }
                else
                {
                    DisplayErrorBanner(Translations.Translations.ErrorMessageNoPermissionForQuestionnaire);
                }
                ListView.EndRefresh();
                ListView.IsPullToRefreshEnabled = false;
            }
        }

        private void ButtonNext_Clicked(object sender, EventArgs e)
        {
            if (selectedQuestionnaire != null)
            {
                HideBanner();
                HandleNextScreen();
            }
            else
            {
                // In request mode with no questionnaire, the typed text becomes the subject and
                // the page goes straight to RequestOverview, skipping EnterSubject. In
                // give-feedback mode, having no selection always shows the error.
                if (IsRequestFeedbackMode && EditorSearch.Text?.Length >= QuestionCharactersMin)
                {
                    feedbackRequestDraft.Request.Subject = EditorSearch.Text;
                    HideBanner();
                    Navigation.PushAsync(new RequestOverview(feedbackRequestDraft));
                }
                else
                {
                    DisplayErrorBanner(Translations.Translations.ErrorMessageNoQuestionnaireSelected);
                }
            }
        }

        private void HandleNextScreen()
        {
            if (IsRequestFeedbackMode)
            {
                // The selection is written into the draft before the next page is created, so that
                // page receives it.
                feedbackRequestDraft.Request.Questionnaire = selectedQuestionnaire;
                Navigation.PushAsync(new FeedbackRequest.EnterSubject(feedbackRequestDraft));
            }
            else
            {
                giveFeedbackMessageDraft.FeedbackMessage.Questionnaire = selectedQuestionnaire;
                Navigation.PushAsync(new RequestOverview(null, giveFeedbackMessageDraft));
            }
        }

        private void PlaceholderTapped()
        {
            // Focusing is posted to the main thread because the tap arrives through a command.
            Device.BeginInvokeOnMainThread(() => EditorSearch.Focus());
        }

        private void EditorMessage_Focused(object sender, FocusEventArgs e)
        {
            LabelPlaceholder.IsVisible = false;
            EditorSearch.HeightRequest = TotalEditorHeight;
        }

        /// <summary>
        /// The placeholder and the short height come back only when the editor is empty, so typed
        /// text keeps the enlarged editor.
        /// </summary>
        private void EditorMessage_Unfocused(object sender, FocusEventArgs e)
        {
            if(string.IsNullOrEmpty(EditorSearch.Text))
            {
                LabelPlaceholder.IsVisible = true;
                EditorSearch.HeightRequest = InitialEditorHeight;
            }
        }

        private void EditorSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A newline is treated as a submit. It is stripped and the editor is unfocused.
            // Assigning Text raises TextChanged again, which filters with the cleaned text.
            if (!string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Contains("\n"))
            {
                EditorSearch.Text = e.NewTextValue.Replace("\n", "");
                EditorSearch.Unfocus();
            }

            FilterQuestionnaires(EditorSearch.Text);
        }

        /// <summary>
        /// A selected questionnaire takes precedence over the search text. Matching is a
        /// case-insensitive substring test on the trimmed text, so "  Team " matches "Team review".
        /// </summary>
        private void FilterQuestionnaires(string filterText)
        {
            if (selectedQuestionnaire != null)
            {
                VisibleQuestionnaires.SetRange(new List<Questionnaire> { selectedQuestionnaire });
            }
            else if (string.IsNullOrEmpty(filterText))
            {
                VisibleQuestionnaires.SetRange(AllQuestionnaires);
            }
            else
            {
                VisibleQuestionnaires.SetRange(AllQuestionnaires.Where(questionnaire => questionnaire.Name.ToLower().Contains(filterText.Trim().ToLower())));
            }

            // The list heading is hidden whenever there are no items to show.
            LabelQuestionnaires.IsVisible = VisibleQuestionnaires.Count > 0;
        }

        protected virtual void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing SelectedItem lets the same row be tapped again. In request mode a modal
            // preview opens and can call ChooseQuestionnaire. In give-feedback mode the answer
            // page opens with the groups and the draft.
            ListView.SelectedItem = null;
            EditorSearch.Unfocus();

            if (e.Item != null && e.Item.GetType() == typeof(Questionnaire))
            {
                if (giveFeedbackMessageDraft == null)
                {
                    Navigation.PushModalAsync(new FeedbackRequest.QuestionnairePreview((Questionnaire)e.Item, ChooseQuestionnaire));
                }
                else
                {
                    Navigation.PushAsync(new GiveFeedback.QuestionnaireAnswerPage((Questionnaire)e.Item, Groups, giveFeedbackMessageDraft));
                }
            }
        }

        public void QuestionnaireAccepted(Questionnaire questionnaire, List<object> answers)
        {
            // Needs a non-null giveFeedbackMessageDraft. The answers are stored before the
            // selection, so the draft is complete by the time the list changes.
            giveFeedbackMessageDraft.Answers = answers;
            ChooseQuestionnaire(questionnaire);
        }

        private void Handle_RemoveQuestionnaireClicked(object sender, EventArgs e)
        {
            // Calls ChooseQuestionnaire with no argument to clear the selection, which brings back
            // the search editor and the full filtered list.
            ChooseQuestionnaire();
        }


        private void ChooseQuestionnaire(Questionnaire questionnaire = null)
        {
            // The selection must be set before FilterQuestionnaires runs, because filtering reads
            // it. The item template is swapped last; if the named resource is not found,
            // TryGetResource is given the current template as the fallback.
            selectedQuestionnaire = questionnaire;
            EditorSearch.IsVisible = questionnaire == null;
            LabelPlaceholder.IsVisible = questionnaire == null && (EditorSearch.Text == null || EditorSearch.Text?.Length <= 0);
            LabelQuestionnaires.Text = questionnaire == null ? Translations.Translations.LabelQuestionnaires : Translations.Translations.LabelSelectedQuestionnaire;
            FilterQuestionnaires(EditorSearch.Text);
            var ItemTempateResourceId = questionnaire == null ? "QuestionnaireListViewItem" : "SelectedQuestionnaireListViewItem";
            ListView.ItemTemplate = this.TryGetResource(ItemTempateResourceId, ListView.ItemTemplate);
            ListView.VerticalOptions = LayoutOptions.FillAndExpand;
        }
    }
}
