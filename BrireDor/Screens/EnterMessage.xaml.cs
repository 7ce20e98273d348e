/*
 * Collects a message for a compliment, typed or dictated, checks its length, and then either
 * passes it to a delegate or, when a draft compliment was supplied, posts it itself and opens the
 * sent screen. The editor's text-changed handler drives the placeholder, clear button, character
 * counter and send button, and records whether the text was edited by hand. Holding the speech
 * button starts continuous dictation, which appends each recognized phrase to the editor.
 * Releasing it stops listening and disposes the recognizer two seconds later, unless a newer
 * session has replaced it in the meantime. The IsIgnoreTextChanged and IsSkipTimer flags
 * coordinate dictation with these handlers.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using BrireDor.Effects;
using BrireDor.Helpers;
using BrireDor.Models;
using BrireDor.Screens.Compliments;
using BrireDor.Services;
using BrireDor.Translations;
using BrireDor.UI;
using BrireDor.ValidationRules;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens
{
    public partial class EnterMessage : BasePage
    {
        /// <summary>
        /// Its only rule is added in the constructor, from the length limits in the options.
        /// </summary>
        private StringValidator MessageValidator = new StringValidator();
        private EnterMessageOptions Options;
        private Color ColorError;
        private Color ColorTextSecondary;
        public IEnterMessageDelegate Delegate { get; set; }
        /// <summary>
        /// While the editor has focus the placeholder label is hidden, and the editor grows into
        /// its space plus the layout spacing. For example, an editor of 100, a label of 30 and
        /// spacing of 10 give 140.
        /// </summary>
        private double InitialEditorHeight;
        private double TotalEditorHeight;
        /// <summary>
        /// Handle for the dictation subscription; disposing it ends the session.
        /// </summary>
        private IDisposable SpeechRecognizer;
        private bool IsRecording;
        /// <summary>
        /// Set when a new session replaces a live recognizer, so that the pending two-second timer
        /// from the earlier stop does not dispose the new one.
        /// </summary>
        private bool IsSkipTimer;
        /// <summary>
        /// Set by any non-empty text change that did not come from dictation, and sent along with
        /// the message.
        /// </summary>
        private bool IsEditedManully;
        private bool IsUsedVoiceToText;
        /// <summary>
        /// Raised around dictation writes so that they do not count as manual edits.
        /// </summary>
        private bool IsIgnoreTextChanged;
        /// <summary>
        /// When null, the message goes to the delegate; otherwise this page posts the draft itself.
        /// </summary>
        private Compliment Draft;
        private EditorEffect editorEffect;
        public EnterMessage(IEnterMessageDelegate enterMessageDelegate, EnterMessageOptions options, Compliment compliment = null)
        {
            // Set before InitializeComponent so that the XAML bindings resolve against the options
            // from the start.
            Options = options;
            BindingContext = options;

            InitializeComponent();

            Delegate = enterMessageDelegate;

            Draft = compliment;

            NavigationBarVisible = true;

            // Read after InitializeComponent, because these heights come from the XAML.
            InitialEditorHeight = EditorMessage.HeightRequest;
            TotalEditorHeight = EditorMessage.HeightRequest + LabelPlaceholder.HeightRequest + FormStackLayout.Spacing;

            // The message is required unless the options mark it as optional.
            MessageValidator.ValidationRules.Add(new TextLengthValidationRule(options.CharacterMin, options.CharacterMax, !options.MessageIsOptional));

            ButtonNext.Clicked += Button_Clicked;

            EditorMessage.TextChanged += EditorMessage_TextChanged;
            EditorMessage.Focused += EditorMessage_Focused;
            EditorMessage.Unfocused += EditorMessage_Unfocused;
            Cut_btn.Clicked += Cut_Btn_Clicked;

            LabelPlaceholder.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => PlaceholderTapped())
            });

            // If the resource is missing or is not a Color, the field keeps default(Color).
            Application.Current.Resources.TryGetValue("ColorError", out Object E);
            if (E != null && E is Color)
            {
                ColorError = (Color)E;
            }

            Application.Current.Resources.TryGetValue("ColorTextSecondary", out Object S);
            if (S != null && S is Color)
            {
                ColorTextSecondary = (Color)S;
            }

            SpeechBtn.LongPressStarted += SpeechBtn_LongPressStarted;
            SpeechBtn.LongPressEnded += SpeechBtn_LongPressEnded;

            editorEffect = new EditorEffect();
            EditorMessage.Effects.Add(editorEffect);
        }


        private void Cut_Btn_Clicked(object sender, EventArgs e)
        {
            LabelPlaceholder.IsVisible = true;
            EditorMessage.Text = string.Empty;
        }


        private void SpeechBtn_LongPressStarted(object sender)
        {
            StartSpeechRecognizer();
        }
        private void SpeechBtn_LongPressEnded(object sender)
        {
            StopSpeechRecognizer();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Refreshes the send button in case the editor already holds text when the page
            // appears.
            EnableSendButton(ValidateEntries());
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stops dictation so that it does not keep writing into a page that is no longer
            // shown.
            StopSpeechRecognizer();
        }


        private async void StartSpeechRecognizer()
        {
            try
            {

                var speechStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Speech);
                var micStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Microphone);

                bool isOpenedPicker = false;

                if (micStatus != PermissionStatus.Granted || speechStatus != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Speech, Permission.Microphone);

                    micStatus = results[Permission.Speech];
                    speechStatus = results[Permission.Microphone];
                    isOpenedPicker = true;
                    StopSpeechRecognizer();
                }

                if (micStatus == PermissionStatus.Granted && speechStatus == PermissionStatus.Granted)
                {
                    if (isOpenedPicker) return;

                    LabelRecordHint.Text = Translations.Translations.Label_Listening;

                    IsRecording = true;

                    HandlePulseAnimation(true);

                    // Replaces a session that has not yet been disposed, and makes the earlier
                    // stop timer skip its dispose.
                    if (SpeechRecognizer != null)
                    {
                        SpeechRecognizer?.Dispose();
                        SpeechRecognizer = null;
                        IsSkipTimer = true;
                    }
                    SpeechRecognizer = (Plugin.SpeechRecognition.CrossSpeechRecognition.Current.ContinuousDictation().Subscribe((phrase) =>
                    {

                        // Each phrase is trimmed, and empty results are ignored.
                        phrase = phrase.Trim();

                        if (!String.IsNullOrEmpty(phrase))
                        {
                            // The flag is cleared again right after the assignment, because the
                            // TextChanged handler runs while Text is being set.
                            IsIgnoreTextChanged = true;
                            editorEffect.ShouldScrollToBottom = true;

                            string seperate = " ";


                            // Phrases containing punctuation are joined with no space. Otherwise
                            // "Hello" + " " + "world" gives "Hello world", and on an empty editor
                            // " world" trims to "world".
                            if (GlobalHelpers.HasPunctuationCharacters(phrase))
                            {
                                seperate = "";
                            }

                            EditorMessage.Text = (EditorMessage.Text  + seperate + phrase).Trim();
                            IsIgnoreTextChanged = false;
                            IsUsedVoiceToText = true;
                        }

                    }));


                }
                else
                {
                    // Shown when permission was refused.
                    await DisplayAlert(Translations.Translations.Label_Tip, Translations.Translations.DisableAlertTxt, Translations.Translations.LogoutCancel);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }


        }
        private void StopSpeechRecognizer()
        {
            // Resets the hint, the animation and the send button straight away, while the
            // recognizer itself is disposed later.
            LabelRecordHint.Text = Translations.Translations.Label_Press_Hold_To_Talk;

            IsRecording = false;
            editorEffect.ShouldScrollToBottom = false;

            HandlePulseAnimation(false);

            EnableSendButton(ValidateEntries());
            // Returning false makes the timer fire only once.
            Device.StartTimer(TimeSpan.FromSeconds(2), () =>
            {
                if (!IsSkipTimer)
                {
                    SpeechRecognizer?.Dispose();
                    SpeechRecognizer = null;
                }
                IsSkipTimer = false;
                return false;
            });
        }

        private void HandlePulseAnimation(bool value)
        {
            PulseAnimator.AutoStart = value;
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            if (!ValidateEntries())
            {
                // A banner is shown instead of sending, because the button can be pressed before
                // validation has run.
                DisplayErrorBanner(Translations.Translations.ErrorMessageInvalidMessage);
                return;
            }
            if (Delegate != null)
            {
                if (Draft == null)
                {
                    // The trimmed text, plus the dictation and manual-edit flags, goes to the
                    // delegate.
                    await Delegate.MessageEnteredAsync(EditorMessage.Text?.Trim(), IsUsedVoiceToText,IsEditedManully);
                }
                else
                {
                    DisplayActivityIndicator(Translations.Translations.LabelSending);

                    Draft.Comment = EditorMessage.Text?.Trim();

                    var complimentsService = ServiceFactory.GetComplimentsService();


                    // Anonymous object that the compliments service posts. Its property names set
                    // the payload keys.
                    var postObject = new
                    {
                        contactHash = Draft.ToContact.Id,
                        complimentType = Compliment.TypeAsString(Draft.Type),
                        comment = Draft.Comment,
                        voiceToText = IsUsedVoiceToText,
                        editedManually = IsEditedManully
                    };

                    RequestResult result = await complimentsService.PostRequest(postObject);

                    // The indicator is hidden before either outcome is handled.
                    HideActivityIndicator();

                    if (result.Success())
                    {
                        await Navigation.PushAsync(new ComplimentSent());
                    }
                    else
                    {
                        DisplayErrorBanner(Translations.Translations.ErrorMessageComplimentSubmitFailed);
                    }
                }
            }
        }

        private bool ValidateEntries()
        {
            // Trimming first means text made only of whitespace is validated as empty.
            return MessageValidator.Validate(EditorMessage.Text?.Trim());
        }

        private void PlaceholderTapped()
        {
            Device.BeginInvokeOnMainThread(() => EditorMessage.Focus());
        }

        private void EditorMessage_Focused(object sender, FocusEventArgs e)
        {
            LabelPlaceholder.IsVisible = false;
            EditorMessage.HeightRequest = TotalEditorHeight;
        }
        private void EditorMessage_Unfocused(object sender, FocusEventArgs e)
        {
            if (String.IsNullOrEmpty(EditorMessage.Text))
            {
                LabelPlaceholder.IsVisible = true;
                EditorMessage.HeightRequest = InitialEditorHeight;
            }
        }

        private void EditorMessage_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A newline is stripped and the editor loses focus, so the return key acts as "done".
            // Setting Text here raises TextChanged again with the cleaned value.
            if (!String.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Contains("\n"))
            {
                EditorMessage.Text = e.NewTextValue.Replace("\n", "");
                EditorMessage.Unfocus();
            }
            else if (LabelPlaceholder.IsVisible)
            {
                LabelPlaceholder.IsVisible = false;
                EditorMessage.HeightRequest = TotalEditorHeight;
            }

            // A change from empty to empty is not counted as an edit.
            if (!IsIgnoreTextChanged && (!String.IsNullOrEmpty(e.NewTextValue) || !String.IsNullOrEmpty(e.OldTextValue)))
            {
                IsEditedManully = true;
            }

            Cut_btn.IsVisible = !String.IsNullOrEmpty(EditorMessage.Text);
            SetNumberOfCharacters(EditorMessage.Text?.Length??0);

            // While recording, the send button is left alone; StopSpeechRecognizer updates it when
            // dictation ends.
            if (!IsRecording)
            {
               EnableSendButton(ValidateEntries()); 
            }
        }

        private void SetNumberOfCharacters(int count)
        {
            LabelNumOfCharacters.Text = count.ToString() + "/" + Options.CharacterMax.ToString();
            // For example, with a maximum of 200 and 201 characters, the label reads "201/200" in
            // the error color.
            LabelNumOfCharacters.TextColor = count > Options.CharacterMax ? ColorError : ColorTextSecondary;
        }

        private void EnableSendButton(bool enabled)
        {
            ButtonNext.IsEnabled = enabled;
            ButtonNext.Opacity = enabled ? 1.0 : 0.5;
            // A disabled button is also hidden, so the opacity only matters while it is visible.
            ButtonNext.IsVisible = enabled;
        }
    }
}
