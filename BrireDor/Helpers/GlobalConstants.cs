/*
 * Shared constants: an effect resolution group name, date and file time patterns, language codes
 * with English as fallback, portfolio folder and file names, setting keys and the app name.
 */
namespace BrireDor.Helpers
{
    public class GlobalConstants
    {
        public const string ResolutionGroupName = "BrireDor.Effects";
        public const string UI_DATEFORMATE = "dd MMM yyyy";
        public const string SERVER_DATEFORMATE = "yyyy-MM-dd";
        public const string FILE_DATETIMEFORMATE = "yyyyMMddHHmmss";
        public const string Enabled = "Enabled";
        public const string Disabled = "Disabled";
        /// <summary>
        /// Unlike the rest this is a mutable static field, so it can change at runtime and every
        /// reader sees the change.
        /// </summary>
        public static string ComplimentImage = "";
        public const string ENGLISH_SHORTCODE = "en";
        public const string DUTCH_SHORTCODE = "nl";
        public const string FALLBACK_LANGUAGE = "en";
        public const string BRIREDOR_PORTFOLIO_FOLDER = "BriredorPortfolio";
        /// <summary>
        /// Composite format with two placeholders; string.Format with "A" and "B" yields
        /// "APortfolio_B.pdf".
        /// </summary>
        public const string PORTFOLIO_PDF_NAME = "{0}Portfolio_{1}.pdf";
        public const string BRIREDOR_PORTFOLIO_Standard_Images_FOLDER = "BriredorPortfolioStandardImages";
        public const bool IsPortfolioFeatureEnabled = true;

        public const string ShowSwipeSuggestionLayout = "ShowSwipeSuggestionLayout";
        public const string PrevUserID = "PrevUserID";
        public const string AppName = "BrireDor";
    }
}
