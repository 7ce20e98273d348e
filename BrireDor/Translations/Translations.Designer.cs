namespace BrireDor.Translations {
    /// <summary>
    ///   Een sterk getypeerde bron-klasse om gelokaliseerde tekenreeksen te zoeken enz.
    /// </summary>
    // Deze klasse is door de klasse StronglyTypedResourceBuilder
    // automatisch gegenereerd via een tool, zoals ResGen of Visual Studio.
    // Als u een lid wilt toevoegen of verwijderen, moet u het .ResX-bestand bewerken en vervolgens
    // ResGen opnieuw uitvoeren met de /str-optie, of het project opnieuw bouwen.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Translations {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Translations() {
        }
        
        /// <summary>
        ///   Retourneert de in de cache opgeslagen ResourceManager-instantie die door deze klasse wordt gebruikt.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrireDor.Translations.Translations", typeof(Translations).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overschrijft de CurrentUICulture-eigenschap van de huidige thread voor alle
        ///   bronzoekacties met behulp van deze sterk getypeerde bron-klasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string common_cancel {
            get {
                return ResourceManager.GetString("common_cancel", resourceCulture);
            }
        }
        
        internal static string common_ok {
            get {
                return ResourceManager.GetString("common_ok", resourceCulture);
            }
        }
        
        internal static string common_retry {
            get {
                return ResourceManager.GetString("common_retry", resourceCulture);
            }
        }
        
        internal static string NavigationBarFeedback {
            get {
                return ResourceManager.GetString("NavigationBarFeedback", resourceCulture);
            }
        }
        
        internal static string NavigationBarReceivedFeedback {
            get {
                return ResourceManager.GetString("NavigationBarReceivedFeedback", resourceCulture);
            }
        }
        
        internal static string Label_Compliments {
            get {
                return ResourceManager.GetString("Label_Compliments", resourceCulture);
            }
        }
        
        internal static string NavigationBarRequestFeedback {
            get {
                return ResourceManager.GetString("NavigationBarRequestFeedback", resourceCulture);
            }
        }
        
        internal static string NavigationBarSettings {
            get {
                return ResourceManager.GetString("NavigationBarSettings", resourceCulture);
            }
        }
        
        internal static string NavigationBarGiveCompliment {
            get {
                return ResourceManager.GetString("NavigationBarGiveCompliment", resourceCulture);
            }
        }
        
        internal static string AlertErrorLogin {
            get {
                return ResourceManager.GetString("AlertErrorLogin", resourceCulture);
            }
        }
        
        internal static string ErrorMessageWrongFormatCredentials {
            get {
                return ResourceManager.GetString("ErrorMessageWrongFormatCredentials", resourceCulture);
            }
        }
        
        internal static string ErrorMessageWrongFormatEmail {
            get {
                return ResourceManager.GetString("ErrorMessageWrongFormatEmail", resourceCulture);
            }
        }
        
        internal static string ErrorMessageLoginInvalidCredentials {
            get {
                return ResourceManager.GetString("ErrorMessageLoginInvalidCredentials", resourceCulture);
            }
        }
        
        internal static string ErrorMessagePasswordResetFailed {
            get {
                return ResourceManager.GetString("ErrorMessagePasswordResetFailed", resourceCulture);
            }
        }
        
        internal static string LabelLoginOnWhichEnvironment {
            get {
                return ResourceManager.GetString("LabelLoginOnWhichEnvironment", resourceCulture);
            }
        }
        
        internal static string LabelResetPasswordOnWhichEnvironment {
            get {
                return ResourceManager.GetString("LabelResetPasswordOnWhichEnvironment", resourceCulture);
            }
        }
        
        internal static string ButtonsOk {
            get {
                return ResourceManager.GetString("ButtonsOk", resourceCulture);
            }
        }
        
        internal static string InternalError {
            get {
                return ResourceManager.GetString("InternalError", resourceCulture);
            }
        }
        
        internal static string ComplimentsReceived {
            get {
                return ResourceManager.GetString("ComplimentsReceived", resourceCulture);
            }
        }
        
        internal static string ComplimentsShared {
            get {
                return ResourceManager.GetString("ComplimentsShared", resourceCulture);
            }
        }
        
        internal static string ErrorMessageRetrievingComplimentsFailed {
            get {
                return ResourceManager.GetString("ErrorMessageRetrievingComplimentsFailed", resourceCulture);
            }
        }
        
        internal static string HandoutCompliment {
            get {
                return ResourceManager.GetString("HandoutCompliment", resourceCulture);
            }
        }
        
        internal static string FeedbackReceived {
            get {
                return ResourceManager.GetString("FeedbackReceived", resourceCulture);
            }
        }
        
        internal static string FeedbackRequested {
            get {
                return ResourceManager.GetString("FeedbackRequested", resourceCulture);
            }
        }
        
        internal static string ButtonRequestFeedback {
            get {
                return ResourceManager.GetString("ButtonRequestFeedback", resourceCulture);
            }
        }
        
        internal static string ErrorMessageRetrievingFeedbackFailed {
            get {
                return ResourceManager.GetString("ErrorMessageRetrievingFeedbackFailed", resourceCulture);
            }
        }
        
        internal static string ErrorMessageDataMalformed {
            get {
                return ResourceManager.GetString("ErrorMessageDataMalformed", resourceCulture);
            }
        }
        
        internal static string ErrorMessageNoConnection {
            get {
                return ResourceManager.GetString("ErrorMessageNoConnection", resourceCulture);
            }
        }
        
        internal static string PreLogin_CreatAccount {
            get {
                return ResourceManager.GetString("PreLogin_CreatAccount", resourceCulture);
            }
        }
        
        internal static string LabelLogin {
            get {
                return ResourceManager.GetString("LabelLogin", resourceCulture);
            }
        }
        
        internal static string LabelEmail {
            get {
                return ResourceManager.GetString("LabelEmail", resourceCulture);
            }
        }
        
        internal static string LabelPassword {
            get {
                return ResourceManager.GetString("LabelPassword", resourceCulture);
            }
        }
        
        internal static string LabelCheckYourMail {
            get {
                return ResourceManager.GetString("LabelCheckYourMail", resourceCulture);
            }
        }
        
        internal static string LabelWeSentAnEmailTo {
            get {
                return ResourceManager.GetString("LabelWeSentAnEmailTo", resourceCulture);
            }
        }
        
        internal static string ButtonLogin {
            get {
                return ResourceManager.GetString("ButtonLogin", resourceCulture);
            }
        }
        
        internal static string ButtonForgotPassword {
            get {
                return ResourceManager.GetString("ButtonForgotPassword", resourceCulture);
            }
        }
        
        internal static string ButtonNext {
            get {
                return ResourceManager.GetString("ButtonNext", resourceCulture);
            }
        }
        
        internal static string ButtonSend {
            get {
                return ResourceManager.GetString("ButtonSend", resourceCulture);
            }
        }
        
        internal static string LabelWeNeedYourEmailToReset {
            get {
                return ResourceManager.GetString("LabelWeNeedYourEmailToReset", resourceCulture);
            }
        }
        
        internal static string LabelChooseAColleague {
            get {
                return ResourceManager.GetString("LabelChooseAColleague", resourceCulture);
            }
        }
        
        internal static string LabelSearchColleaguesOrEmailAddresses {
            get {
                return ResourceManager.GetString("LabelSearchColleaguesOrEmailAddresses", resourceCulture);
            }
        }
        
        internal static string LabelWhoToCompliment {
            get {
                return ResourceManager.GetString("LabelWhoToCompliment", resourceCulture);
            }
        }
        
        internal static string LabelWhoToAskForFeedback {
            get {
                return ResourceManager.GetString("LabelWhoToAskForFeedback", resourceCulture);
            }
        }
        
        internal static string LabelIncludeSomethingNice {
            get {
                return ResourceManager.GetString("LabelIncludeSomethingNice", resourceCulture);
            }
        }
        
        internal static string LabelIncludeAGesture {
            get {
                return ResourceManager.GetString("LabelIncludeAGesture", resourceCulture);
            }
        }

        internal static string LabelWriteSomethingNice {
            get {
                return ResourceManager.GetString("LabelWriteSomethingNice", resourceCulture);
            }
        }
        
        internal static string LabelWriteYourCompliment {
            get {
                return ResourceManager.GetString("LabelWriteYourCompliment", resourceCulture);
            }
        }
        
        internal static string ErrorMessageComplimentInvalidMessage {
            get {
                return ResourceManager.GetString("ErrorMessageComplimentInvalidMessage", resourceCulture);
            }
        }
        
        internal static string ErrorMessageComplimentSubmitFailed {
            get {
                return ResourceManager.GetString("ErrorMessageComplimentSubmitFailed", resourceCulture);
            }
        }
        
        internal static string ErrorMessageNoRecipientSelected {
            get {
                return ResourceManager.GetString("ErrorMessageNoRecipientSelected", resourceCulture);
            }
        }
        
        internal static string ErrorMessageNoComplimentTypeSelected {
            get {
                return ResourceManager.GetString("ErrorMessageNoComplimentTypeSelected", resourceCulture);
            }
        }
        
        internal static string ErrorMessageFetchContactsFailed {
            get {
                return ResourceManager.GetString("ErrorMessageFetchContactsFailed", resourceCulture);
            }
        }
        
        internal static string ErrorMessageFetchQuestionnairesFailed {
            get {
                return ResourceManager.GetString("ErrorMessageFetchQuestionnairesFailed", resourceCulture);
            }
        }
        
        internal static string ErrorMessagePortfolioTitle {
            get {
                return ResourceManager.GetString("ErrorMessagePortfolioTitle", resourceCulture);
            }
        }
        
        internal static string ErrorMessagePortfolioDescription {
            get {
                return ResourceManager.GetString("ErrorMessagePortfolioDescription", resourceCulture);
            }
        }
        
        internal static string LabelAbout {
            get {
                return ResourceManager.GetString("LabelAbout", resourceCulture);
            }
        }
        
        internal static string LabelYou {
            get {
                return ResourceManager.GetString("LabelYou", resourceCulture);
            }
        }
        
        internal static string LabelSays {
            get {
                return ResourceManager.GetString("LabelSays", resourceCulture);
            }
        }
        
        internal static string EmptyStateTextFeedbackReceived {
            get {
                return ResourceManager.GetString("EmptyStateTextFeedbackReceived", resourceCulture);
            }
        }
        
        internal static string EmptyStateTextFeedbackRequested {
            get {
                return ResourceManager.GetString("EmptyStateTextFeedbackRequested", resourceCulture);
            }
        }
        
        internal static string EmptyStateTextCompliments {
            get {
                return ResourceManager.GetString("EmptyStateTextCompliments", resourceCulture);
            }
        }
        
        internal static string LabelComplimentIsSent {
            get {
                return ResourceManager.GetString("LabelComplimentIsSent", resourceCulture);
            }
        }
        
        internal static string LabelWhatFeedbackToRequest {
            get {
                return ResourceManager.GetString("LabelWhatFeedbackToRequest", resourceCulture);
            }
        }

        internal static string LabelSearchQuestionnaireOrSingleQuestion {
            get {
                return ResourceManager.GetString("LabelSearchQuestionnaireOrSingleQuestion", resourceCulture);
            }
        }
        
        internal static string LabelQuestionnaires {
            get {
                return ResourceManager.GetString("LabelQuestionnaires", resourceCulture);
            }
        }
        
        internal static string LabelSelectedQuestionnaire {
            get {
                return ResourceManager.GetString("LabelSelectedQuestionnaire", resourceCulture);
            }
        }
        
        internal static string ErrorMessageNoQuestionnaireSelected {
            get {
                return ResourceManager.GetString("ErrorMessageNoQuestionnaireSelected", resourceCulture);
            }
        }
        
        internal static string LabelPreview {
            get {
                return ResourceManager.GetString("LabelPreview", resourceCulture);
            }
        }
        
        internal static string ButtonChooseQuestionnaire {
            get {
                return ResourceManager.GetString("ButtonChooseQuestionnaire", resourceCulture);
            }
        }
        
        internal static string LabelFreeInput {
            get {
                return ResourceManager.GetString("LabelFreeInput", resourceCulture);
            }
        }
        
        internal static string LabelWhatIsYourFeedbackRequestAbout {
            get {
                return ResourceManager.GetString("LabelWhatIsYourFeedbackRequestAbout", resourceCulture);
            }
        }
        
        internal static string LabelDescribeTheSubject {
            get {
                return ResourceManager.GetString("LabelDescribeTheSubject", resourceCulture);
            }
        }
        
        internal static string ErrorMessageEnterASubject {
            get {
                return ResourceManager.GetString("ErrorMessageEnterASubject", resourceCulture);
            }
        }
        
        internal static string ErrorMessageInvalidMessage {
            get {
                return ResourceManager.GetString("ErrorMessageInvalidMessage", resourceCulture);
            }
        }
        
        internal static string LabelOptional {
            get {
                return ResourceManager.GetString("LabelOptional", resourceCulture);
            }
        }
        
        internal static string LabelAddMessageFeedbackRequest {
            get {
                return ResourceManager.GetString("LabelAddMessageFeedbackRequest", resourceCulture);
            }
        }
        
        internal static string LabelYourPersonalMessage {
            get {
                return ResourceManager.GetString("LabelYourPersonalMessage", resourceCulture);
            }
        }

        internal static string score_description_1 {
            get {
                return ResourceManager.GetString("score_description_1", resourceCulture);
            }
        }

        internal static string score_description_10 {
            get {
                return ResourceManager.GetString("score_description_10", resourceCulture);
            }
        }

        internal static string score_description_2 {
            get {
                return ResourceManager.GetString("score_description_2", resourceCulture);
            }
        }
        
        internal static string score_description_3 {
            get {
                return ResourceManager.GetString("score_description_3", resourceCulture);
            }
        }
        
        internal static string score_description_4 {
            get {
                return ResourceManager.GetString("score_description_4", resourceCulture);
            }
        }
        
        internal static string score_description_5 {
            get {
                return ResourceManager.GetString("score_description_5", resourceCulture);
            }
        }
        
        internal static string score_description_6 {
            get {
                return ResourceManager.GetString("score_description_6", resourceCulture);
            }
        }
        
        internal static string score_description_7 {
            get {
                return ResourceManager.GetString("score_description_7", resourceCulture);
            }
        }
        
        internal static string score_description_8 {
            get {
                return ResourceManager.GetString("score_description_8", resourceCulture);
            }
        }
        
        internal static string score_description_9 {
            get {
                return ResourceManager.GetString("score_description_9", resourceCulture);
            }
        }

        internal static string LabelSelectedPersons {
            get {
                return ResourceManager.GetString("LabelSelectedPersons", resourceCulture);
            }
        }
        
        internal static string LabelYourFeedbackRequestSummary {
            get {
                return ResourceManager.GetString("LabelYourFeedbackRequestSummary", resourceCulture);
            }
        }
        
        internal static string LabelYourRequestWillBeAnsweredBy {
            get {
                return ResourceManager.GetString("LabelYourRequestWillBeAnsweredBy", resourceCulture);
            }
        }
        
        internal static string LabelSubject {
            get {
                return ResourceManager.GetString("LabelSubject", resourceCulture);
            }
        }
        
        internal static string LabelYourQuestion {
            get {
                return ResourceManager.GetString("LabelYourQuestion", resourceCulture);
            }
        }
        
        internal static string LabelYourRequestHasBeenSent {
            get {
                return ResourceManager.GetString("LabelYourRequestHasBeenSent", resourceCulture);
            }
        }
        
        internal static string ErrorMessageFeedbackRequestCouldNotBeSent {
            get {
                return ResourceManager.GetString("ErrorMessageFeedbackRequestCouldNotBeSent", resourceCulture);
            }
        }
        
        internal static string ErrorMessageNoPermissionForQuestionnaire {
            get {
                return ResourceManager.GetString("ErrorMessageNoPermissionForQuestionnaire", resourceCulture);
            }
        }
        
        internal static string LabelSelectATeam {
            get {
                return ResourceManager.GetString("LabelSelectATeam", resourceCulture);
            }
        }
        
        internal static string LabelFromWhatTeamToSend {
            get {
                return ResourceManager.GetString("LabelFromWhatTeamToSend", resourceCulture);
            }
        }
        
        internal static string LabelTeams {
            get {
                return ResourceManager.GetString("LabelTeams", resourceCulture);
            }
        }
        
        internal static string LabelLoading {
            get {
                return ResourceManager.GetString("LabelLoading", resourceCulture);
            }
        }
        
        internal static string LabelLoggingIn {
            get {
                return ResourceManager.GetString("LabelLoggingIn", resourceCulture);
            }
        }
        
        internal static string LabelSending {
            get {
                return ResourceManager.GetString("LabelSending", resourceCulture);
            }
        }
        
        internal static string LabelProfile {
            get {
                return ResourceManager.GetString("LabelProfile", resourceCulture);
            }
        }
        
        internal static string LabelOptions {
            get {
                return ResourceManager.GetString("LabelOptions", resourceCulture);
            }
        }
        
        internal static string LabelOptionVersion {
            get {
                return ResourceManager.GetString("LabelOptionVersion", resourceCulture);
            }
        }
        
        internal static string LabelOptionLanguage {
            get {
                return ResourceManager.GetString("LabelOptionLanguage", resourceCulture);
            }
        }
        
        internal static string locale_nl {
            get {
                return ResourceManager.GetString("locale_nl", resourceCulture);
            }
        }
        
        internal static string locale_en {
            get {
                return ResourceManager.GetString("locale_en", resourceCulture);
            }
        }
        
        internal static string ChooseALanguage {
            get {
                return ResourceManager.GetString("ChooseALanguage", resourceCulture);
            }
        }
        
        internal static string LogoutTitle {
            get {
                return ResourceManager.GetString("LogoutTitle", resourceCulture);
            }
        }
        
        internal static string LogoutMessage {
            get {
                return ResourceManager.GetString("LogoutMessage", resourceCulture);
            }
        }
        
        internal static string LogoutConfirm {
            get {
                return ResourceManager.GetString("LogoutConfirm", resourceCulture);
            }
        }
        
        internal static string LogoutCancel {
            get {
                return ResourceManager.GetString("LogoutCancel", resourceCulture);
            }
        }
        
        internal static string ButtonConfirm {
            get {
                return ResourceManager.GetString("ButtonConfirm", resourceCulture);
            }
        }
        
        internal static string ButtonChoose {
            get {
                return ResourceManager.GetString("ButtonChoose", resourceCulture);
            }
        }
        
        internal static string EmptyStateTextMessages {
            get {
                return ResourceManager.GetString("EmptyStateTextMessages", resourceCulture);
            }
        }
        
        internal static string NavigationBarMessages {
            get {
                return ResourceManager.GetString("NavigationBarMessages", resourceCulture);
            }
        }
        
        internal static string Label_givefeedback {
            get {
                return ResourceManager.GetString("Label_givefeedback", resourceCulture);
            }
        }
        
        internal static string Label_to {
            get {
                return ResourceManager.GetString("Label_to", resourceCulture);
            }
        }
        
        internal static string Label_giveascore {
            get {
                return ResourceManager.GetString("Label_giveascore", resourceCulture);
            }
        }
        
        internal static string Label_sendfeedback {
            get {
                return ResourceManager.GetString("Label_sendfeedback", resourceCulture);
            }
        }
        
        internal static string Label_enterfeedback {
            get {
                return ResourceManager.GetString("Label_enterfeedback", resourceCulture);
            }
        }
        
        internal static string Label_optionalrating {
            get {
                return ResourceManager.GetString("Label_optionalrating", resourceCulture);
            }
        }
        
        internal static string LabelYourFeedbackHasBeenSent {
            get {
                return ResourceManager.GetString("LabelYourFeedbackHasBeenSent", resourceCulture);
            }
        }
        
        internal static string Label_GiveFeeback {
            get {
                return ResourceManager.GetString("Label_GiveFeeback", resourceCulture);
            }
        }
        
        internal static string NavigationBarGivenFeedback {
            get {
                return ResourceManager.GetString("NavigationBarGivenFeedback", resourceCulture);
            }
        }
        
        internal static string LabelWhatIsYourFeedbackAbout {
            get {
                return ResourceManager.GetString("LabelWhatIsYourFeedbackAbout", resourceCulture);
            }
        }
        
        internal static string Label_SerachColleague {
            get {
                return ResourceManager.GetString("Label_SerachColleague", resourceCulture);
            }
        }
        
        internal static string Label_ButtonComplete {
            get {
                return ResourceManager.GetString("Label_ButtonComplete", resourceCulture);
            }
        }
        
        internal static string Label_QuestionnaireAnswer {
            get {
                return ResourceManager.GetString("Label_QuestionnaireAnswer", resourceCulture);
            }
        }
        
        internal static string Label_GiveFeedbackQuestionSearch {
            get {
                return ResourceManager.GetString("Label_GiveFeedbackQuestionSearch", resourceCulture);
            }
        }
        
        internal static string Lable_GiveFeedbackQuestion {
            get {
                return ResourceManager.GetString("Lable_GiveFeedbackQuestion", resourceCulture);
            }
        }
        
        internal static string MessagesErrorMessages {
            get {
                return ResourceManager.GetString("MessagesErrorMessages", resourceCulture);
            }
        }
        
        internal static string RequestFeedback_Hint {
            get {
                return ResourceManager.GetString("RequestFeedback_Hint", resourceCulture);
            }
        }
        
        internal static string Label_FeedbackSentto {
            get {
                return ResourceManager.GetString("Label_FeedbackSentto", resourceCulture);
            }
        }
        
        internal static string Label_FilledoutQuestionnaire {
            get {
                return ResourceManager.GetString("Label_FilledoutQuestionnaire", resourceCulture);
            }
        }
        
        internal static string Label_WhoGiveFeedback {
            get {
                return ResourceManager.GetString("Label_WhoGiveFeedback", resourceCulture);
            }
        }
        
        internal static string ErrorMessageRetrievingGivenFeedback {
            get {
                return ResourceManager.GetString("ErrorMessageRetrievingGivenFeedback", resourceCulture);
            }
        }
        
        internal static string Label_askfeedback {
            get {
                return ResourceManager.GetString("Label_askfeedback", resourceCulture);
            }
        }
        
        internal static string Label_outgoing {
            get {
                return ResourceManager.GetString("Label_outgoing", resourceCulture);
            }
        }
        
        internal static string Label_overview {
            get {
                return ResourceManager.GetString("Label_overview", resourceCulture);
            }
        }
        
        internal static string Label_HasReceivedCompliment {
            get {
                return ResourceManager.GetString("Label_HasReceivedCompliment", resourceCulture);
            }
        }
        
        internal static string Label_HasReceivedFeedback {
            get {
                return ResourceManager.GetString("Label_HasReceivedFeedback", resourceCulture);
            }
        }
        
        internal static string Label_Waitingforfeedback {
            get {
                return ResourceManager.GetString("Label_Waitingforfeedback", resourceCulture);
            }
        }
        
        internal static string Label_targetgoal {
            get {
                return ResourceManager.GetString("Label_targetgoal", resourceCulture);
            }
        }
        
        internal static string Empty_EmptyMessageExplanation {
            get {
                return ResourceManager.GetString("Empty_EmptyMessageExplanation", resourceCulture);
            }
        }
        
        internal static string Label_from {
            get {
                return ResourceManager.GetString("Label_from", resourceCulture);
            }
        }
        
        internal static string Label_message {
            get {
                return ResourceManager.GetString("Label_message", resourceCulture);
            }
        }
        
        internal static string Label_welcome {
            get {
                return ResourceManager.GetString("Label_welcome", resourceCulture);
            }
        }
        
        internal static string Label_SelectLoginEnvironment {
            get {
                return ResourceManager.GetString("Label_SelectLoginEnvironment", resourceCulture);
            }
        }
        
        internal static string Label_LoginWithGoogle {
            get {
                return ResourceManager.GetString("Label_LoginWithGoogle", resourceCulture);
            }
        }
        
        internal static string Label_LoginWithMicrosoft {
            get {
                return ResourceManager.GetString("Label_LoginWithMicrosoft", resourceCulture);
            }
        }
        
        internal static string Feedbackabout_example {
            get {
                return ResourceManager.GetString("Feedbackabout_example", resourceCulture);
            }
        }
        
        internal static string Feedbackabout_Hint {
            get {
                return ResourceManager.GetString("Feedbackabout_Hint", resourceCulture);
            }
        }
        
        internal static string GiveFeedback_Hint {
            get {
                return ResourceManager.GetString("GiveFeedback_Hint", resourceCulture);
            }
        }
        
        internal static string LabelColleague {
            get {
                return ResourceManager.GetString("LabelColleague", resourceCulture);
            }
        }
        
        internal static string ErrorMessagEmailNotExist {
            get {
                return ResourceManager.GetString("ErrorMessagEmailNotExist", resourceCulture);
            }
        }
        
        internal static string Login2faDescription {
            get {
                return ResourceManager.GetString("Login2faDescription", resourceCulture);
            }
        }
        
        internal static string Login2faError {
            get {
                return ResourceManager.GetString("Login2faError", resourceCulture);
            }
        }
        
        internal static string RequestFeedback_Message_Hint {
            get {
                return ResourceManager.GetString("RequestFeedback_Message_Hint", resourceCulture);
            }
        }
        
        internal static string feedback_shared_label {
            get {
                return ResourceManager.GetString("feedback_shared_label", resourceCulture);
            }
        }
        
        internal static string remove_label {
            get {
                return ResourceManager.GetString("remove_label", resourceCulture);
            }
        }
        
        internal static string React_feedback_comment {
            get {
                return ResourceManager.GetString("React_feedback_comment", resourceCulture);
            }
        }
        
        internal static string React_Feedback_Label {
            get {
                return ResourceManager.GetString("React_Feedback_Label", resourceCulture);
            }
        }
        
        internal static string React_Feedback_Title {
            get {
                return ResourceManager.GetString("React_Feedback_Title", resourceCulture);
            }
        }
        
        internal static string feedback_shared {
            get {
                return ResourceManager.GetString("feedback_shared", resourceCulture);
            }
        }
        
        internal static string Label_ComplimentFrom {
            get {
                return ResourceManager.GetString("Label_ComplimentFrom", resourceCulture);
            }
        }
        
        internal static string compliment_share_description {
            get {
                return ResourceManager.GetString("compliment_share_description", resourceCulture);
            }
        }
        
        internal static string compliment_share_label {
            get {
                return ResourceManager.GetString("compliment_share_label", resourceCulture);
            }
        }
        
        internal static string React_feedback_question {
            get {
                return ResourceManager.GetString("React_feedback_question", resourceCulture);
            }
        }
        
        internal static string React_feedback_useful {
            get {
                return ResourceManager.GetString("React_feedback_useful", resourceCulture);
            }
        }
        
        internal static string React_Compliment_Title {
            get {
                return ResourceManager.GetString("React_Compliment_Title", resourceCulture);
            }
        }
        
        internal static string Label_sharedwith {
            get {
                return ResourceManager.GetString("Label_sharedwith", resourceCulture);
            }
        }
        
        internal static string Label_portfolio {
            get {
                return ResourceManager.GetString("Label_portfolio", resourceCulture);
            }
        }
        
        internal static string Label_Createpdf {
            get {
                return ResourceManager.GetString("Label_Createpdf", resourceCulture);
            }
        }
        
        internal static string Label_CreatePortfolio {
            get {
                return ResourceManager.GetString("Label_CreatePortfolio", resourceCulture);
            }
        }
        
        internal static string Label_DateRange {
            get {
                return ResourceManager.GetString("Label_DateRange", resourceCulture);
            }
        }
        
        internal static string Label_Describe {
            get {
                return ResourceManager.GetString("Label_Describe", resourceCulture);
            }
        }
        
        internal static string Label_Description {
            get {
                return ResourceManager.GetString("Label_Description", resourceCulture);
            }
        }
        
        internal static string Label_Portfolio_Empty_Placeholder {
            get {
                return ResourceManager.GetString("Label_Portfolio_Empty_Placeholder", resourceCulture);
            }
        }
        
        internal static string Label_Title {
            get {
                return ResourceManager.GetString("Label_Title", resourceCulture);
            }
        }
        
        internal static string Label_until {
            get {
                return ResourceManager.GetString("Label_until", resourceCulture);
            }
        }
        
        internal static string Label_YourTitle {
            get {
                return ResourceManager.GetString("Label_YourTitle", resourceCulture);
            }
        }
        
        internal static string Title_CreatePortfolio {
            get {
                return ResourceManager.GetString("Title_CreatePortfolio", resourceCulture);
            }
        }
        
        internal static string Title_Portfolio {
            get {
                return ResourceManager.GetString("Title_Portfolio", resourceCulture);
            }
        }
        
        internal static string Label_now {
            get {
                return ResourceManager.GetString("Label_now", resourceCulture);
            }
        }
        
        internal static string Label_April {
            get {
                return ResourceManager.GetString("Label_April", resourceCulture);
            }
        }
        
        internal static string Label_December {
            get {
                return ResourceManager.GetString("Label_December", resourceCulture);
            }
        }
        
        internal static string Label_February {
            get {
                return ResourceManager.GetString("Label_February", resourceCulture);
            }
        }
        
        internal static string Label_January {
            get {
                return ResourceManager.GetString("Label_January", resourceCulture);
            }
        }
        
        internal static string Label_July {
            get {
                return ResourceManager.GetString("Label_July", resourceCulture);
            }
        }
        
        internal static string Label_June {
            get {
                return ResourceManager.GetString("Label_June", resourceCulture);
            }
        }
        
        internal static string Label_March {
            get {
                return ResourceManager.GetString("Label_March", resourceCulture);
            }
        }
        
        internal static string Label_May {
            get {
                return ResourceManager.GetString("Label_May", resourceCulture);
            }
        }
        
        internal static string Label_November {
            get {
                return ResourceManager.GetString("Label_November", resourceCulture);
            }
        }
        
        internal static string Label_October {
            get {
                return ResourceManager.GetString("Label_October", resourceCulture);
            }
        }
        
        internal static string Label_SelectMonth {
            get {
                return ResourceManager.GetString("Label_SelectMonth", resourceCulture);
            }
        }
        
        internal static string Label_September {
            get {
                return ResourceManager.GetString("Label_September", resourceCulture);
            }
        }
        
        internal static string Label_August {
            get {
                return ResourceManager.GetString("Label_August", resourceCulture);
            }
        }
        
        internal static string Label_FeedbackLoading {
            get {
                return ResourceManager.GetString("Label_FeedbackLoading", resourceCulture);
            }
        }
        
        internal static string Label_Nofeedback {
            get {
                return ResourceManager.GetString("Label_Nofeedback", resourceCulture);
            }
        }
        
        internal static string Label_SwipeToRemove {
            get {
                return ResourceManager.GetString("Label_SwipeToRemove", resourceCulture);
            }
        }
        
        internal static string Label_AddImage {
            get {
                return ResourceManager.GetString("Label_AddImage", resourceCulture);
            }
        }
        
        internal static string Label_Deletephoto {
            get {
                return ResourceManager.GetString("Label_Deletephoto", resourceCulture);
            }
        }
        
        internal static string Label_TakeaPhoto {
            get {
                return ResourceManager.GetString("Label_TakeaPhoto", resourceCulture);
            }
        }
        
        internal static string Lable_Chooselibrary {
            get {
                return ResourceManager.GetString("Lable_Chooselibrary", resourceCulture);
            }
        }
        
        internal static string Label_Edit {
            get {
                return ResourceManager.GetString("Label_Edit", resourceCulture);
            }
        }
        
        internal static string Label_EditPortfoliio {
            get {
                return ResourceManager.GetString("Label_EditPortfoliio", resourceCulture);
            }
        }
        
        internal static string Label_ViewPortfolioPdf {
            get {
                return ResourceManager.GetString("Label_ViewPortfolioPdf", resourceCulture);
            }
        }
        
        internal static string Label_share {
            get {
                return ResourceManager.GetString("Label_share", resourceCulture);
            }
        }
        
        internal static string Label_Allow_PushNotifications {
            get {
                return ResourceManager.GetString("Label_Allow_PushNotifications", resourceCulture);
            }
        }
        
        internal static string Label_AskFeedback_Description {
            get {
                return ResourceManager.GetString("Label_AskFeedback_Description", resourceCulture);
            }
        }
        
        internal static string Label_GiveFeedback_Description {
            get {
                return ResourceManager.GetString("Label_GiveFeedback_Description", resourceCulture);
            }
        }
        
        internal static string Label_Notication_Description {
            get {
                return ResourceManager.GetString("Label_Notication_Description", resourceCulture);
            }
        }
        
        internal static string Label_Previous {
            get {
                return ResourceManager.GetString("Label_Previous", resourceCulture);
            }
        }
        
        internal static string Label_SharePortfolio_Description {
            get {
                return ResourceManager.GetString("Label_SharePortfolio_Description", resourceCulture);
            }
        }
        
        internal static string Label_Skip {
            get {
                return ResourceManager.GetString("Label_Skip", resourceCulture);
            }
        }
        
        internal static string Lable_GetNotified {
            get {
                return ResourceManager.GetString("Lable_GetNotified", resourceCulture);
            }
        }
        
        internal static string Label_start {
            get {
                return ResourceManager.GetString("Label_start", resourceCulture);
            }
        }
        
        internal static string Label_EditImage {
            get {
                return ResourceManager.GetString("Label_EditImage", resourceCulture);
            }
        }
        
        internal static string Label_SwipeToRemove_Android {
            get {
                return ResourceManager.GetString("Label_SwipeToRemove_Android", resourceCulture);
            }
        }

        internal static string Label_Yourshowcase {
            get {
                return ResourceManager.GetString("Label_Yourshowcase", resourceCulture);
            }
        }
        
        internal static string Label_by {
            get {
                return ResourceManager.GetString("Label_by", resourceCulture);
            }
        }
        
        internal static string Label_compliment {
            get {
                return ResourceManager.GetString("Label_compliment", resourceCulture);
            }
        }
        
        internal static string Label_introduction {
            get {
                return ResourceManager.GetString("Label_introduction", resourceCulture);
            }
        }
        
        internal static string Label_CreatingPdf {
            get {
                return ResourceManager.GetString("Label_CreatingPdf", resourceCulture);
            }
        }
        
        internal static string Label_Page {
            get {
                return ResourceManager.GetString("Label_Page", resourceCulture);
            }
        }
        
        internal static string Label_Notification {
            get {
                return ResourceManager.GetString("Label_Notification", resourceCulture);
            }
        }
        
        internal static string Label_Receive {
            get {
                return ResourceManager.GetString("Label_Receive", resourceCulture);
            }
        }
        
        internal static string Label_ChangeProfilePic {
            get {
                return ResourceManager.GetString("Label_ChangeProfilePic", resourceCulture);
            }
        }
        
        internal static string Label_Seeit {
            get {
                return ResourceManager.GetString("Label_Seeit", resourceCulture);
            }
        }
        
        internal static string Label_delete {
            get {
                return ResourceManager.GetString("Label_delete", resourceCulture);
            }
        }
        
        internal static string Label_Updatepdf {
            get {
                return ResourceManager.GetString("Label_Updatepdf", resourceCulture);
            }
        }
        
        internal static string Choose_AppToView {
            get {
                return ResourceManager.GetString("Choose_AppToView", resourceCulture);
            }
        }
        
        internal static string Choose_ToShare {
            get {
                return ResourceManager.GetString("Choose_ToShare", resourceCulture);
            }
        }
        
        internal static string Label_Externals {
            get {
                return ResourceManager.GetString("Label_Externals", resourceCulture);
            }
        }
        
        internal static string Label_Press_Hold_To_Talk {
            get {
                return ResourceManager.GetString("Label_Press_Hold_To_Talk", resourceCulture);
            }
        }
        
        internal static string Label_Listening {
            get {
                return ResourceManager.GetString("Label_Listening", resourceCulture);
            }
        }
        
        internal static string Label_FromDate {
            get {
                return ResourceManager.GetString("Label_FromDate", resourceCulture);
            }
        }
        
        internal static string Label_ToDate {
            get {
                return ResourceManager.GetString("Label_ToDate", resourceCulture);
            }
        }
        
        internal static string Description_StaticText {
            get {
                return ResourceManager.GetString("Description_StaticText", resourceCulture);
            }
        }
        
        internal static string Label_About_This_Document {
            get {
                return ResourceManager.GetString("Label_About_This_Document", resourceCulture);
            }
        }
        
        internal static string Label_What_Is_Briredor {
            get {
                return ResourceManager.GetString("Label_What_Is_Briredor", resourceCulture);
            }
        }
        
        internal static string Label_Briredor_Intro {
            get {
                return ResourceManager.GetString("Label_Briredor_Intro", resourceCulture);
            }
        }
        
        internal static string Label_Feedback_Between {
            get {
                return ResourceManager.GetString("Label_Feedback_Between", resourceCulture);
            }
        }
        
        internal static string SubLabel_DateSelection {
            get {
                return ResourceManager.GetString("SubLabel_DateSelection", resourceCulture);
            }
        }
        
        internal static string Btn_Open {
            get {
                return ResourceManager.GetString("Btn_Open", resourceCulture);
            }
        }
        
        internal static string Label_ShareCompliment {
            get {
                return ResourceManager.GetString("Label_ShareCompliment", resourceCulture);
            }
        }
        
        internal static string Label_LinkedInPostText {
            get {
                return ResourceManager.GetString("Label_LinkedInPostText", resourceCulture);
            }
        }
        
        internal static string placeWallLbl {
            get {
                return ResourceManager.GetString("placeWallLbl", resourceCulture);
            }
        }
        
        internal static string shareLbl {
            get {
                return ResourceManager.GetString("shareLbl", resourceCulture);
            }
        }
        
        internal static string sharedLbl {
            get {
                return ResourceManager.GetString("sharedLbl", resourceCulture);
            }
        }
        
        internal static string shareCompliment {
            get {
                return ResourceManager.GetString("shareCompliment", resourceCulture);
            }
        }
        
        internal static string Label_Sharing {
            get {
                return ResourceManager.GetString("Label_Sharing", resourceCulture);
            }
        }
        
        internal static string Title_Alert_LinkedIn {
            get {
                return ResourceManager.GetString("Title_Alert_LinkedIn", resourceCulture);
            }
        }
        
        internal static string Message_Alert_LinkedIn {
            get {
                return ResourceManager.GetString("Message_Alert_LinkedIn", resourceCulture);
            }
        }
        
        internal static string Label_Awesome {
            get {
                return ResourceManager.GetString("Label_Awesome", resourceCulture);
            }
        }
        
        internal static string Label_LinkedIn_Success {
            get {
                return ResourceManager.GetString("Label_LinkedIn_Success", resourceCulture);
            }
        }
        
        internal static string Label_Stay_At_Briredor {
            get {
                return ResourceManager.GetString("Label_Stay_At_Briredor", resourceCulture);
            }
        }
        
        internal static string Label_GoTo_LinkedIn {
            get {
                return ResourceManager.GetString("Label_GoTo_LinkedIn", resourceCulture);
            }
        }
        
        internal static string DisableAlertTxt {
            get {
                return ResourceManager.GetString("DisableAlertTxt", resourceCulture);
            }
        }
        
        internal static string Label_Tip {
            get {
                return ResourceManager.GetString("Label_Tip", resourceCulture);
            }
        }
    }
}
