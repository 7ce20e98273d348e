// Ids of the resources in Resources/: real Xamarin.Android generates this class with aapt at build time.
namespace BrireDor.Droid
{
    public partial class Resource
    {
        public static partial class Drawable
        {
            public const int BriredorLogo = 0x7f020000;
            public const int background_frame = 0x7f020001;
            public const int custom_progress_control = 0x7f020002;
            public const int custom_progress_drawable = 0x7f020003;
            public const int gd_circle = 0x7f020004;
            public const int gd_circle_with_stroke = 0x7f020005;
            public const int ic_applause = 0x7f020006;
            public const int ic_audio_feedback = 0x7f020007;
            public const int ic_love = 0x7f020008;
            public const int ic_thumbs_up = 0x7f020009;
            public const int notificationLogo = 0x7f02000a;
            public const int rediusBlue = 0x7f02000b;
            public const int rediusBuf = 0x7f02000c;
            public const int rediusBufBlue = 0x7f02000d;
            public const int rediusBufGreen = 0x7f02000e;
            public const int rediusBufPink = 0x7f02000f;
            public const int rediusGreen = 0x7f020010;
            public const int rediusOrange = 0x7f020011;
            public const int rediusPink = 0x7f020012;
            public const int rediusPurple = 0x7f020013;
            public const int rediusYellow = 0x7f020014;
            public const int Champaigne = 0x7f020015;
            public const int Flowers = 0x7f020016;
            public const int ThumbsUp = 0x7f020017;
        }

        public static partial class Layout
        {
            public const int PdfUI_Page_Second = 0x7f030000;
            public const int PdfUi_Compliment_Feedback = 0x7f030001;
            public const int PdfUi_Compliment_Feedback_withImage = 0x7f030002;
            public const int PdfUi_Page_First = 0x7f030003;
        }

        public static partial class Xml
        {
            public const int file_paths = 0x7f040000;
        }

        public static partial class Color
        {
            public const int ButtonColor = 0x7f050000;
            public const int FeedbackColor = 0x7f050001;
            public const int ImageCaptionBackgroundColor = 0x7f050002;
            public const int MainColor = 0x7f050003;
            public const int PieChartHighlighColor = 0x7f050004;
            public const int SummaryHightLightColor = 0x7f050005;
        }

        public static partial class Dimension
        {
            public const int ProFileImageViewCircularRadiusLarge = 0x7f060000;
        }

        public static partial class Id
        {
            public const int AboutLabelTextView = 0x7f070000;
            public const int BrireDorIntroTextView = 0x7f070001;
            public const int ComplimentLabelTextView = 0x7f070002;
            public const int ComplimentSetPieChartImageView = 0x7f070003;
            public const int CreatedDateTimeText = 0x7f070004;
            public const int FeedbackLabelTextView = 0x7f070005;
            public const int FeedbackSetPieChartImageView = 0x7f070006;
            public const int ImageViewIcon = 0x7f070007;
            public const int IntroductionLabelTextView = 0x7f070008;
            public const int MyProfileImageView = 0x7f070009;
            public const int NameTextView = 0x7f07000a;
            public const int OverviewImageView = 0x7f07000b;
            public const int OverviewLabel = 0x7f07000c;
            public const int OverviewTextView = 0x7f07000d;
            public const int PageCounterTextView = 0x7f07000e;
            public const int ProfileImageView = 0x7f07000f;
            public const int ProfileNameTextView = 0x7f070010;
            public const int ProjectDescriptionTextView = 0x7f070011;
            public const int ProjectTitle = 0x7f070012;
            public const int SummaryTextView = 0x7f070013;
            public const int TotalComplimentExtTextView = 0x7f070014;
            public const int TotalFeedbackExtTextView = 0x7f070015;
            public const int WhatIsBrireDorLabelTextView = 0x7f070016;
            public const int overviewBackgroundImageView = 0x7f070017;
            public const int overviewFIconImageView = 0x7f070018;
            public const int overviewFeedbackLayout = 0x7f070019;
            public const int overviewImageView = 0x7f07001a;
            public const int relativeLayout = 0x7f07001b;
            public const int secondoverviewBackgroundImageView = 0x7f07001c;
            public const int secondoverviewFIconImageView = 0x7f07001d;
            public const int secondoverviewFeedbackLayout = 0x7f07001e;
            public const int secondoverviewImageView = 0x7f07001f;
            public const int thirdoverviewBackgroundImageView = 0x7f070020;
            public const int thirdoverviewFIconImageView = 0x7f070021;
            public const int thirdoverviewFeedbackLayout = 0x7f070022;
            public const int thirdoverviewImageView = 0x7f070023;
        }
    }
}
