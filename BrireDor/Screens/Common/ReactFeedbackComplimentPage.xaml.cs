/*
 * Shows one feedback item or one compliment and lets the user send one reaction to it: a text
 * message and a helpful flag. The constructor fills the header from whichever object it gets, then
 * calls SetReactedLayout. SetReactedLayout either shows the saved reaction or leaves the editor
 * open. SendReaction_Tapped patches the reaction to the service that matches the item kind. On
 * success it stores a Reaction built on the device on the item and redraws the page through
 * SetReactedLayout.
 */
using System;
using ImageCircle.Forms.Plugin.Abstractions;
using BrireDor.Effects;
using BrireDor.Models;
using BrireDor.Models.Temp;
using BrireDor.Services;
using BrireDor.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrireDor.Services.DependencyServices;
using BrireDor.Translations;

namespace BrireDor.Screens.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReactFeedbackComplimentPage : BasePage
    {
        /// <summary>
        /// The constructor assigns only one of feedback and compliment; the other stays null and
        /// decides which branch later methods take.
        /// </summary>
        Models.Feedback feedback;
        Compliment compliment;
        /// <summary>
        /// Changed only through SetHelpfulLayout, so the icon and the fade always match this value.
        /// </summary>
        bool IsHelpFul;

        public ReactFeedbackComplimentPage(Models.Feedback feedback, Compliment compliment)
        {
            InitializeComponent();
            NavigationBarVisible = true;
            NavigationBarGradientVisible = false;

            // A null feedback selects the compliment path, whose members are then read directly.
            if(feedback == null)
            {
                SetComplimentData(compliment);
            }
            else
            {
                SetFeedbackData(feedback);
            }

            /*The next line is needed on Android when device is in landscape,
             it fixes a behavior of the keyboard that overlaps the editor when it shows*/
			Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);

            // Runs after the data setters, so the helpful icon starts grey and half faded.
            SetHelpfulLayout(false);
        }

        void SetFeedbackData(Models.Feedback feedback)
        {
            this.feedback = feedback;

            Title = Translations.Translations.React_Feedback_Title;
            FromImage.Source = feedback.Reviewer.AvatarURI;
            NameLabel.Text = feedback.Reviewer.Name;
            // Ad hoc feedback shows its subject; other feedback shows its questionnaire name.
            SubTitle.Text = feedback.IsAdHoc ? feedback.Subject : feedback.Questionnaire.Name;
            SetReactedLayout(feedback.Reaction);
        }

        void SetComplimentData(Compliment compliment)
        {
            this.compliment = compliment;

            Title = Translations.Translations.React_Compliment_Title;
            FromImage.Source = compliment.FromContact.AvatarURI;
            NameLabel.Text = compliment.FromContact.Name;
            TitleLabel.Text = compliment.Comment;
            //2 lines is the maximum that is viewed in this screen for a Compliment
            TitleLabel.Effects.Add(new MaxLinesEffect { MaxLines = 2 });
            SubTitle.IsVisible = false;
            SetReactedLayout(compliment.Reaction);
        }

        void SetReactedLayout(Reaction reaction)
        {
            // With no reaction yet, the date and the past message are hidden and the editor
            // controls the send button. The handler is attached only on this path, so an item that
            // already has a reaction never shows the button.
            if (reaction == null)
            {
                DateLabel.IsVisible = false;
                ReactMessageLayout.IsVisible = false;
                ReactionEditText.TextChanged += ReactionEditText_TextChanged;
                // Sets the starting visibility, since TextChanged reports only later edits.
                SendReactionButton.IsVisible = !string.IsNullOrEmpty(ReactionEditText.Text);
            }
            else
            {
                // Hiding the editor, the hint and the spacer stops a second reaction from being
                // entered.
                HintLayout.IsVisible = BottomEditorRootLayout.IsVisible = DummyBoxView.IsVisible = false;
                ReactMessageLayout.IsVisible = DateLabel.IsVisible = true;
                // Formats the date as day, short month and year in the UI culture; a missing
                // timestamp leaves the label text null.
                DateLabel.Text = reaction.TimeStamp?.ToString("dd MMM yyyy", System.Globalization.CultureInfo.CurrentUICulture);
                ReactMessageLabel.Text = reaction.ReactionMessage;
                IsHelpfulMessageLayout.IsVisible = reaction.IsHelpful;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

			// Focuses the editor only when the item shown has no reaction; the nested check is
			// needed because one of the two fields is null.
			if (feedback == null || feedback.Reaction == null)
			{
				if (compliment == null || compliment.Reaction == null)
                {
                    //sets focus to the ReactionEditText on page appearing
                    ReactionEditText.Focus();
                }
			}
        }

        void ReactionEditText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The button stays hidden while the editor's hint is enabled, even if text is present.
            SendReactionButton.IsVisible = !string.IsNullOrEmpty(e.NewTextValue) && !ReactionEditText.IsHintEnabled;
        }

        async void SendReaction_Tapped(object sender, System.EventArgs e)
        {
            IKeyboardHelper manager = DependencyService.Get<IKeyboardHelper>();
            manager?.HideKeyboard();

            // The lowercase property names form the body of the patch request; null text is sent
            // as an empty string.
            var reaction = new
            {
                reactionmessage = string.IsNullOrEmpty(ReactionEditText.Text) ? string.Empty : ReactionEditText.Text,
                ishelpful = IsHelpFul
            };

            DisplayActivityIndicator(Translations.Translations.LabelSending);

            RequestResult result = null;

            // The compliment is checked first; otherwise the feedback kind picks the ad hoc or the
            // questionnaire endpoint.
            if (compliment != null)
            {
                result = await ServiceFactory.PatchComplimentService(compliment.Id).PatchRequest(reaction);
            }
            else if (feedback.IsAdHoc)
			{
                result = await ServiceFactory.PatchAdhocReviewService(feedback.Id).PatchRequest(reaction);
            }
            else
            {
                result = await ServiceFactory.PatchQuestionaaireReviewService(feedback.Id).PatchRequest(reaction);
            }

            HideActivityIndicator();

            // A null result shows nothing and leaves the editor open, so the user can tap send
            // again.
            if (result != null)
            {
                if (string.IsNullOrEmpty(result.ErrorMessage))
                {
                    // The saved reaction comes from the current UI state and the device clock, not
                    // from the response.
                    var responseReaction = new Reaction { IsHelpful = IsHelpFul, ReactionMessage = ReactionEditText.Text, TimeStamp = DateTime.Now };

                    if (compliment != null)
                    {
                        compliment.Reaction = responseReaction;
                        SetReactedLayout(compliment.Reaction);
                    }
                    else
                    {
                        feedback.Reaction = responseReaction;
                        SetReactedLayout(feedback.Reaction);
                    }
                }
                else
                {
                    DisplayErrorBanner(result.ErrorMessage);
                }
            }
        }

        void HelpfulLayout_Tapped(object sender, System.EventArgs e)
        {
            SetHelpfulLayout(!IsHelpFul);
        }

        void SmileImage_Tapped(object sender, System.EventArgs e)
        {
            // Reveals the helpful toggle row; nothing on this page hides it again.
            BottomHelpfullayout.IsVisible = true;
        }

        void SetHelpfulLayout(bool isHelpFul)
        {
            IsHelpFul = isHelpFul;
            EmojiSmile.Source = isHelpFul ? "emoji_smile_color" : "emoji_smile_simple";
            // The fade goes to full opacity when helpful and to half otherwise; the animation is
            // not awaited.
            IsHelpfulLayout.FadeTo(isHelpFul ? 1 : 0.5);
        }
    }
}
