/*
 * Settings for a message-entry screen: a character range of 1 to 1000 by default, an optional
 * flag, title and placeholder text, button text defaulting to ButtonNext, and a hint image.
 */
namespace BrireDor.Screens
{
    using static BrireDor.Translations.Translations;

    public class EnterMessageOptions
    {
        public int CharacterMin { get; set; } = 1;
        public int CharacterMax { get; set; } = 1000;
        public bool MessageIsOptional { get; set; }
        public string PageTitle { get; set; } = "";
        public string TitleText { get; set; }
        public string PlaceholderText { get; set; }
        public string ButtonText { get; set; } = ButtonNext;
        public string HintImageSource { get; set; }
    }
}
