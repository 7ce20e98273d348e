/*
 * Collects the subject of a feedback request being drafted, trims it and checks that it is between
 * 1 and 255 characters. A valid subject is written into the draft, and the page pushes an
 * EnterMessage page with itself as the delegate. When that page reports the entered message, it is
 * stored in the same draft and the flow moves on to RequestOverview.
 */
using System;
using System.Threading.Tasks;
using ImageCircle.Forms.Plugin.Abstractions;
using BrireDor.Extensions;
using BrireDor.Models;
using BrireDor.Screens.Common;
using BrireDor.Services;
using BrireDor.Services.DataProviders;
using BrireDor.Translations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrireDor.UI;
using BrireDor.ValidationRules;


namespace BrireDor.Screens.FeedbackRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnterSubject : BasePage, IEnterMessageDelegate
    {
        private MultiReviewerRequest Draft { get; set; }
        private BrireDor.ValidationRules.EntryValidator SubjectValidator { get; set; }

        public EnterSubject(MultiReviewerRequest draft)
        {
            InitializeComponent();

            Draft = draft;

            NavigationBarVisible = true;

            //Setup custom validation options
            SubjectValidator = new EntryValidator(EntrySubject, new TextLengthValidationRule(minLength: 1, maxLength: 255));

            //Validation event handlers
            ButtonNext.Clicked += ButtonNext_Clicked;

            //Setup Field event handlers for updating validity
            EntrySubject.TextChanged += Entry_TextChanged;
        }

        #region validation Event handlers

        /// <summary>
        /// Any edit clears the invalid state and the banner, so an error shows only until the next
        /// keystroke.
        /// </summary>
        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            EntrySubject.IsValid = true;
            HideBanner();
        }

        void ButtonNext_Clicked(object sender, EventArgs e)
        {
            // Trimming before validation makes a subject of only spaces empty, so it fails the
            // minimum length of 1.
            EntrySubject.Text = EntrySubject.Text?.Trim();

            if (!SubjectValidator.Validate()) { EntrySubject.IsValid = false; DisplayErrorBanner(Translations.Translations.ErrorMessageEnterASubject); return; }
            else { EntrySubject.IsValid = true; HideBanner(); }

            // Stores the trimmed text.
            Draft.Request.Subject = EntrySubject.Text;

            // The message is optional, with no minimum character count.
            Navigation.PushAsync(new EnterMessage(this, new EnterMessageOptions { MessageIsOptional = true, CharacterMin = 0, PageTitle = Translations.Translations.NavigationBarRequestFeedback, TitleText = Translations.Translations.LabelAddMessageFeedbackRequest, PlaceholderText = (Translations.Translations.LabelYourPersonalMessage), HintImageSource = "Hint_personal_message" }));
        }

        #endregion

        #region IEnterMessageDelegate

        /// <summary>
        /// Called back by EnterMessage. The voice and edit flags are not used here; only the
        /// message is stored before the overview is pushed.
        /// </summary>
        async Task IEnterMessageDelegate.MessageEnteredAsync(string message, bool voice_used, bool text_edited)
        {
            Draft.Request.Message = message;
            await Navigation.PushAsync(new RequestOverview(this.Draft, null));
        }

        #endregion
    }
}
