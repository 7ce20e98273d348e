/*
 * Builds a multi-page A4 portfolio PDF and saves it to a folder on external storage, then can open
 * it in another app. CreatePDF must run first: it copies the labels, profile and fonts into fields
 * that every page builder reads, and then StoreFile creates the pages. Each page is an inflated
 * Android layout filled with portfolio data, measured and laid out to the page size, and drawn
 * onto the page canvas. The order is a cover page, a summary page, then one page per overview
 * item. The bitmap helpers scale, round and sample the profile and item images used on those
 * pages.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Nfc;
using Android.Print;
using Android.Print.Pdf;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V4.Widget;
using Android.Telephony;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Java.IO;
using Org.W3C.Dom;
using Pdf = Android.Graphics.Pdf;
using System;
using System.Linq;
using Java.Text;

using BrireDor.Droid.UI;
using Android.Net;

using Plugin.CurrentActivity;
using BrireDor.Services.DependencyServices;
using BrireDor.Models;
using BrireDor.Extensions;
using BrireDor.Droid.Effects;
using BrireDor.Droid.Services;
using Android.OS;
using Android.Support.V4.Content.Res;
using Android.Views.Accessibility;

[assembly: Xamarin.Forms.Dependency(typeof(PdfHandler))]
namespace BrireDor.Droid.Services
{
    public class PdfHandler : IPdfHandler
    {
        /// <summary>
        /// Localized texts copied from the labels array in CreatePDF; the page builders read them,
        /// so they hold whatever the most recent CreatePDF call set.
        /// </summary>
        string byLabel;
        string introductionLabel;
        string feedbackLabel;
        string complimentLabel;
        string complimentsLabel;
        string pageLabel;
        string aboutLabel;
        string whatIsBriredorLabel;
        string briredorIntroLabel;
        string summaryLabel;

        /// <summary>
        /// Set by CreatePDF; StoreFile passes it to the first two page builders and uses its Name
        /// for the file name.
        /// </summary>
        Profile profile;

        /// <summary>
        /// Regular and heavy typefaces, reloaded from the app assets on every CreatePDF call.
        /// </summary>
        Typeface pdfFont, pdfHeavyFont;

        /// <summary>
        /// The labels array needs at least ten entries in this fixed order: by-prefix,
        /// introduction, feedback, compliment, compliments, page, about, what-is, intro text,
        /// summary format. Fewer entries throw IndexOutOfRangeException before any page is built.
        /// Returns the full path of the saved PDF.
        /// </summary>
        public string CreatePDF(PortfolioItem portfolioItem, Profile profile, byte[] profileImage, DateTime fromDate, DateTime toDate, params string[] labels)
        {
            //push label content to field
            byLabel = labels[0];
            introductionLabel = labels[1];
            feedbackLabel = labels[2];
            complimentLabel = labels[3];
            complimentsLabel = labels[4];
            pageLabel = labels[5];
            aboutLabel = labels[6];
            whatIsBriredorLabel = labels[7];
            briredorIntroLabel = labels[8];
            summaryLabel = labels[9];

            this.profile = profile;

            // Both font files must exist in the app assets; the page builders apply these
            // typefaces to every text view they fill.
            pdfFont = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Avenir.ttf");
            pdfHeavyFont = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Avenir_Heavy.ttf");

            // The fields above must be set before this call, because the page builders read them
            // instead of taking them as parameters.
            return StoreFile(portfolioItem, profileImage, fromDate, toDate);
        }

        /// <summary>
        /// Takes a path such as the one CreatePDF returns; nothing happens if no file exists at
        /// that path.
        /// </summary>
        public void ShowPDF(string filePath, string chooserTitle)
        {
            OpenFileInOtherApp(filePath, chooserTitle);
        }

        /// <summary>
        /// Page indices start at 0. The cover page and summary page take indices 0 and 1, and each
        /// overview item gets the next index. For example, three items give five pages. Those item
        /// pages print the numbers 3, 4 and 5 because each one is passed pageCounter + 1.
        /// </summary>
        private string StoreFile(PortfolioItem portfolioItem, byte[] profileImage, DateTime fromDate, DateTime toDate)
        {
            // Zero margins let each page view fill the whole A4 page. The resolution passes the
            // display density, truncated to an int, as both the horizontal and vertical value.
            PrintedPdfDocument document = new PrintedPdfDocument(
                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity,
                new PrintAttributes.Builder()
                .SetMediaSize(PrintAttributes.MediaSize.IsoA4)
                .SetMinMargins(new PrintAttributes.Margins(0, 0, 0, 0))
                .SetColorMode(PrintColorMode.Color)
                .SetResolution(new PrintAttributes.Resolution("Briredor", "Briredor",
                                                              (int)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics.Density,
                                                              (int)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics.Density))
                .Build()
            );

            // first page
            Android.Graphics.Pdf.PdfDocument.Page newPage1 = document.StartPage(0);
            // Each page view must be drawn between StartPage and FinishPage, and it arrives
            // already measured and laid out at the page size.
            View imageView = GetFirstPageImageView(portfolioItem, profile, document, profileImage);
            imageView.Draw(newPage1.Canvas);
            document.FinishPage(newPage1);

            // second page
            Pdf.PdfDocument.Page newCountPage = document.StartPage(1);
            View countView = GetPdfCountView(portfolioItem, document, profileImage, profile, fromDate, toDate); 
            countView.Draw(newCountPage.Canvas);
            document.FinishPage(newCountPage);


            // Next page index after the two fixed pages; it advances once per overview item.
            var pageCounter = 2;
            foreach (var item in portfolioItem.PortfolioOverviewItems)
            {
                Pdf.PdfDocument.Page newFeedbackComplimentPage = document.StartPage(pageCounter);
                View feedbackComplimentView = GetPdfComplimentFeedbackView(item, document, pageCounter + 1);
                feedbackComplimentView.Draw(newFeedbackComplimentPage.Canvas);
                document.FinishPage(newFeedbackComplimentPage);
                pageCounter++;
            }


            //adding the file title
            string filePath = GetLocalFilePath(string.Format("{0}Portfolio_{1}.pdf", profile.Name.Replace(" ", string.Empty), DateTime.Now.ToString("yyyyMMddHHmmss")));
            // The name is the profile name with spaces removed, then "Portfolio_" and a timestamp
            // to the second. For example, name "A B" gives "ABPortfolio_<yyyyMMddHHmmss>.pdf".
            var file = new Java.IO.File(filePath);

            // FileMode.OpenOrCreate does not truncate, so an older, longer file at the same path
            // would otherwise keep its trailing bytes after the new PDF.
            if (file.Exists()) file.Delete();

            //saving the file
            using (var fileStream = System.IO.File.Open(filePath, System.IO.FileMode.OpenOrCreate))
            {
                // The document is written and closed while the stream is still open; the using
                // block then disposes the stream.
                document.WriteTo(fileStream);
                document.Close();
            }

            return filePath;
        }

        /// <summary>
        /// Creates a "Briredor" folder under the external storage root if it is missing, then joins
        /// the file name onto it. The file name is not checked.
        /// </summary>
        public string GetLocalFilePath(string filename)
        {
            string folderPath = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "Briredor");
            if (!System.IO.Directory.Exists(folderPath))
            {
                System.IO.Directory.CreateDirectory(folderPath);
            }
            return System.IO.Path.Combine(folderPath, filename);
        }

        /// <summary>
        /// Does nothing when the file is missing. The FileProvider authority must match a provider
        /// declared in the app manifest, or GetUriForFile throws.
        /// </summary>
        public void OpenFileInOtherApp(string filePath, string chooserTitle)
        {
            var file = new Java.IO.File(filePath);
            if (file.Exists())
            {
                // ActionView with the PDF MIME type lets the chooser list apps that can view PDFs.
                Intent intent = new Intent(Intent.ActionView);
                string mimeType = "application/pdf";
                Android.Net.Uri uri = Android.Support.V4.Content.FileProvider.GetUriForFile(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, "com.briredor.feedbackapp.fileprovider", file);
                intent.SetDataAndType(uri, mimeType);
                // Read permission is granted on both the view intent and the chooser so the chosen
                // app can read the content URI.
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                Intent chooser = Intent.CreateChooser(intent, chooserTitle);
                chooser.AddFlags(ActivityFlags.GrantReadUriPermission);
                // NewTask is required because the chooser is started from the application context,
                // not from an activity.
                chooser.AddFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(chooser);
            }
        }

        /// <summary>
        /// Fills the cover layout with the title, creation date, round profile picture and "by"
        /// line. It then fills up to three overview tiles from the first three overview items.
        /// </summary>
        private View GetFirstPageImageView(PortfolioItem portfolioItem, Profile profile, PrintedPdfDocument document, byte[] profileImage)
        {
            View sampleView = LayoutInflater.From(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity).Inflate(Resource.Layout.PdfUi_Page_First, null);

            var ProjectTitleLabel = sampleView.FindViewById<TextView>(Resource.Id.ProjectTitle);
            ProjectTitleLabel.SetTypeface(pdfHeavyFont, TypefaceStyle.Bold);
            ProjectTitleLabel.Text = portfolioItem.Title;

            var CreatedDateTimeLabel = sampleView.FindViewById<TextView>(Resource.Id.CreatedDateTimeText);
            CreatedDateTimeLabel.SetTypeface(pdfHeavyFont, TypefaceStyle.Bold);
            // "dd MMM yyyy" gives a two-digit day, a short month name and a four-digit year.
            CreatedDateTimeLabel.Text = portfolioItem.CreatedDateTime.ToString("dd MMM yyyy");

            var ProfilePicImageView = sampleView.FindViewById<ImageView>(Resource.Id.ProfileImageView);
            // profileImage must be non-null because its Length is read. It is drawn as a 35 dp
            // circle.
            ProfilePicImageView.SetImageBitmap(GetRoundedShapeImage(BitmapFactory.DecodeByteArray(profileImage, 0, profileImage.Length), 35)); // set the Image for the circular ImageView

            var NameTextView = sampleView.FindViewById<TextView>(Resource.Id.NameTextView);
            NameTextView.SetTypeface(pdfFont, TypefaceStyle.Normal);
            string resultString = $"{byLabel} {profile.Name}";
            SpannableString wordtoSpan = new SpannableString(resultString);
            // Only the by-prefix is recoloured. For example, byLabel "By" colours characters 0 to
            // 2, and the name keeps the view's own colour.
            wordtoSpan.SetSpan(new ForegroundColorSpan(GetColorFromResource(Resource.Color.FeedbackColor)), 0, byLabel.Length, SpanTypes.ExclusiveExclusive);
            NameTextView.TextFormatted = wordtoSpan;

            // The layout has three fixed tile slots, each with its own view ids. Slot i shows item
            // i, or it is hidden when there is no item i.
            for (int i = 0; i < 3; i++)
            {
                ImageView overviewImageView = null;
                ImageView overviewFIconImageView = null;
                FrameLayout overviewBackgroundImageView = null;
                PdfRoundCornerFrameLayout overviewLayout = null;
                //overview one
                if (i == 0)
                {
                    overviewImageView = sampleView.FindViewById<ImageView>(Resource.Id.overviewImageView);
                    overviewFIconImageView = sampleView.FindViewById<ImageView>(Resource.Id.overviewFIconImageView);
                    overviewBackgroundImageView = sampleView.FindViewById<FrameLayout>(Resource.Id.overviewBackgroundImageView);
                    overviewLayout = sampleView.FindViewById<PdfRoundCornerFrameLayout>(Resource.Id.overviewFeedbackLayout);
                }
                //overview two
                else if (i == 1)
                {
                    overviewImageView = sampleView.FindViewById<ImageView>(Resource.Id.secondoverviewImageView);
                    overviewFIconImageView = sampleView.FindViewById<ImageView>(Resource.Id.secondoverviewFIconImageView);
                    overviewBackgroundImageView = sampleView.FindViewById<FrameLayout>(Resource.Id.secondoverviewBackgroundImageView);
                    overviewLayout = sampleView.FindViewById<PdfRoundCornerFrameLayout>(Resource.Id.secondoverviewFeedbackLayout);
                }
                //overview three
                else if (i == 2)
                {
                    overviewImageView = sampleView.FindViewById<ImageView>(Resource.Id.thirdoverviewImageView);
                    overviewFIconImageView = sampleView.FindViewById<ImageView>(Resource.Id.thirdoverviewFIconImageView);
                    overviewBackgroundImageView = sampleView.FindViewById<FrameLayout>(Resource.Id.thirdoverviewBackgroundImageView);
                    overviewLayout = sampleView.FindViewById<PdfRoundCornerFrameLayout>(Resource.Id.thirdoverviewFeedbackLayout);
                }

                //add item into view
                if (portfolioItem.PortfolioOverviewItems.Count > i)
                {
                    // For example, with two items, slots 0 and 1 are filled and slot 2 drops to
                    // the else branch.
                    ListViewItem<OverviewItem> item = portfolioItem.PortfolioOverviewItems[i];

                    // Only these two types change the icon; any other type keeps the icon defined
                    // in the layout.
                    if (item.OverviewType == OverviewType.FeedbackReceived)
                        overviewFIconImageView.SetImageResource(Resource.Drawable.ic_audio_feedback);
                    else if (item.OverviewType == OverviewType.ComplimentReceived)
                        overviewFIconImageView.SetImageResource(Resource.Drawable.ic_thumbs_up);

                    // With an image, the tile shows it sampled toward 170×270 px with 5 dp rounded
                    // corners, and the icon is tinted with the caption colour. Without an image,
                    // the icon is tinted with the main colour instead.
                    if (!string.IsNullOrEmpty(item.PortfolioImagePath))
                    {
                        overviewImageView.SetImageDrawable(GetRoundCornerImage(item.PortfolioImagePath, 5, 170, 270));
                        overviewFIconImageView.SetColorFilter(GetColorFromResource(Resource.Color.ImageCaptionBackgroundColor), PorterDuff.Mode.SrcIn);
                    }
                    else
                    {
                        overviewFIconImageView.SetColorFilter(GetColorFromResource(Resource.Color.MainColor), PorterDuff.Mode.SrcIn);
                        overviewFIconImageView.ClipToOutline = true;
                    }

                    // With two or fewer items, each shown tile gets weight 1 so the tiles share
                    // the row equally. They also get the frame background and the large corner
                    // radius. The cast assumes the tile's parent is a LinearLayout.
                    if (portfolioItem.PortfolioOverviewItems.Count <= 2)
                    {
                        int radiusCorner = (int)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.GetDimension(Resource.Dimension.ProFileImageViewCircularRadiusLarge);
                        var layoutParams = (LinearLayout.LayoutParams)overviewLayout.LayoutParameters;
                        layoutParams.Weight = 1;

                        overviewLayout.SetBackgroundResource(Resource.Drawable.background_frame);
                        overviewBackgroundImageView.SetBackgroundResource(Resource.Drawable.background_frame);

                        overviewLayout.TopLeftRadius = overviewLayout.TopRightRadius = overviewLayout.BottomLeftRadius = overviewLayout.BottomRightRadius = radiusCorner;
                    }

                    // The tile background must be a GradientDrawable. The as-cast gives null for
                    // any other type, and SetDrawableBackgroundColor would then throw.
                    SetDrawableBackgroundColor(overviewBackgroundImageView.Background as GradientDrawable,
                                               Android.Support.V4.Content.Res.ResourcesCompat.GetColor(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources, Resource.Color.FeedbackColor, null));
                }
                else
                {
                    // Gone rather than Invisible, so an empty slot takes no space in the layout.
                    overviewLayout.Visibility = ViewStates.Gone;
                }
            }

            // An inflated view with no parent has no size, so it is given the page dimensions and
            // laid out at 0,0 before it can be drawn onto the page canvas.
            sampleView.LayoutParameters = new ViewGroup.LayoutParams(document.PageWidth, document.PageHeight);
            RelativeLayout childRelativeLayout = sampleView.FindViewById<RelativeLayout>(Resource.Id.relativeLayout);
            childRelativeLayout.LayoutParameters.Width = document.PageWidth;
            childRelativeLayout.LayoutParameters.Height = document.PageHeight;
            sampleView.Measure(document.PageWidth, document.PageHeight);
            sampleView.Layout(0, 0, document.PageWidth,
                              document.PageHeight);

            return sampleView;
        }

        /// <summary>
        /// Resolves a colour resource through the current activity's resources, passing a null
        /// theme, and wraps it in a Color.
        /// </summary>
        private Color GetColorFromResource(int resourceID)
        {
            return new Color(ResourcesCompat.GetColor(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources, resourceID, null));
        }

        /// <summary>
        /// The target is a square of dimension × density pixels. For example, 35 at density 2.0
        /// gives 70×70 with a circle centred at (34.5, 34.5) and radius 35. The whole source is
        /// stretched to fill the square, then clipped to the circle. ARGB_8888 keeps the area
        /// outside the circle transparent.
        /// </summary>
        public static Bitmap GetRoundedShapeImage(Bitmap scaleBitmapImage, int dimension)
        {
            int targetWidth = (int)(dimension * Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics.Density);
            int targetHeight = (int)(dimension * Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics.Density);
            Bitmap targetBitmap = Bitmap.CreateBitmap(targetWidth, targetHeight, Bitmap.Config.Argb8888);

            Canvas canvas = new Canvas(targetBitmap);
            var path = new Path();
            path.AddCircle(((float)targetWidth - 1) / 2, ((float)targetHeight - 1) / 2, (Math.Min(((float)targetWidth),
                          ((float)targetHeight)) / 2), Path.Direction.Ccw);

            canvas.ClipPath(path);
            canvas.DrawBitmap(scaleBitmapImage, new Rect(0, 0, scaleBitmapImage.Width,
                              scaleBitmapImage.Height), new Rect(0, 0, targetWidth,
            targetHeight), null);
            return targetBitmap;
        }

        /// <summary>
        /// Decodes a reduced bitmap from the file, then rounds its corners. The corner radius is
        /// given in dp and converted to pixels; for example, 5 at density 3.0 gives 15 px.
        /// </summary>
        private RoundedBitmapDrawable GetRoundCornerImage(string filePath, int cornerRadius, int width, int height)
        {
            var sourceBitmap = GetSampledBitmapFromFilePath(filePath, width, height);
            RoundedBitmapDrawable imgDrawable = RoundedBitmapDrawableFactory.Create(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources, sourceBitmap);

            imgDrawable.CornerRadius = cornerRadius * Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics.Density;
            return imgDrawable;
        }

        /// <summary>
        /// Maps each compliment type to an icon; any type not listed falls back to the thumbs-up
        /// icon.
        /// </summary>
        private int GetComplimentDrawable(ComplimentType complimentType)
        {
            switch (complimentType)
            {
                case ComplimentType.Flowers:
                    return Resource.Drawable.ic_love;
                case ComplimentType.Champagne:
                    return Resource.Drawable.ic_applause;
                case ComplimentType.ThumbsUp:
                    return Resource.Drawable.ic_thumbs_up;
            }

            return Resource.Drawable.ic_thumbs_up;
        }

        /// <summary>
        /// Fills the summary page with section labels, a 40 dp round profile picture, the "by"
        /// line, the period summary and the project description. It also shows feedback and
        /// compliment counts taken from the overview items.
        /// </summary>
        private View GetPdfCountView(PortfolioItem portfolioItem, PrintedPdfDocument document, byte[] profileImage, Profile profile, DateTime fromDate, DateTime toDate)
        {
            View sampleView = LayoutInflater.From(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity).Inflate(Resource.Layout.PdfUI_Page_Second, null);

            var FeedbackSetPieChartImageView = sampleView.FindViewById<ImageView>(Resource.Id.FeedbackSetPieChartImageView);
            var ComplimentSetPieChartImageView = sampleView.FindViewById<ImageView>(Resource.Id.ComplimentSetPieChartImageView);

            var TotalComplimentExtTextView = sampleView.FindViewById<TextView>(Resource.Id.TotalComplimentExtTextView);
            var TotalFeedbackExtTextView = sampleView.FindViewById<TextView>(Resource.Id.TotalFeedbackExtTextView);

            var PageCounterTextView = sampleView.FindViewById<TextView>(Resource.Id.PageCounterTextView);
            var ComplimentLabelTextView = sampleView.FindViewById<TextView>(Resource.Id.ComplimentLabelTextView);
            var ProjectDescriptionTextView = sampleView.FindViewById<TextView>(Resource.Id.ProjectDescriptionTextView);
            var IntroductionLabelTextView = sampleView.FindViewById<TextView>(Resource.Id.IntroductionLabelTextView);
            var FeedbackLabelTextView = sampleView.FindViewById<TextView>(Resource.Id.FeedbackLabelTextView);
            var MyProfileImageView = sampleView.FindViewById<ImageView>(Resource.Id.MyProfileImageView);
            var ProfileNameTextView = sampleView.FindViewById<TextView>(Resource.Id.ProfileNameTextView);

            var AboutLabelTextView = sampleView.FindViewById<TextView>(Resource.Id.AboutLabelTextView);
            var WhatIsBrireDorLabelTextView = sampleView.FindViewById<TextView>(Resource.Id.WhatIsBrireDorLabelTextView);
            var SummaryTextView = sampleView.FindViewById<TextView>(Resource.Id.SummaryTextView);
            var BrireDorIntroTextView = sampleView.FindViewById<TextView>(Resource.Id.BrireDorIntroTextView);

            IntroductionLabelTextView.SetTypeface(pdfHeavyFont, TypefaceStyle.Normal);
            FeedbackLabelTextView.SetTypeface(pdfHeavyFont, TypefaceStyle.Normal);
            ComplimentLabelTextView.SetTypeface(pdfHeavyFont, TypefaceStyle.Normal);
            PageCounterTextView.SetTypeface(pdfHeavyFont, TypefaceStyle.Normal);
            TotalFeedbackExtTextView.SetTypeface(pdfHeavyFont, TypefaceStyle.Normal);
            TotalComplimentExtTextView.SetTypeface(pdfHeavyFont, TypefaceStyle.Normal);
            ProjectDescriptionTextView.SetTypeface(pdfFont, TypefaceStyle.Normal);
            ProfileNameTextView.SetTypeface(pdfHeavyFont, TypefaceStyle.Normal);
            AboutLabelTextView.SetTypeface(pdfHeavyFont, TypefaceStyle.Normal);
            WhatIsBrireDorLabelTextView.SetTypeface(pdfHeavyFont, TypefaceStyle.Normal);
            BrireDorIntroTextView.SetTypeface(pdfFont, TypefaceStyle.Normal);
            SummaryTextView.SetTypeface(pdfHeavyFont, TypefaceStyle.Normal);

            // The page number is fixed at 2 because StoreFile always draws this view on page index
            // 1.
            PageCounterTextView.Text = $"{pageLabel} 2";
            FeedbackLabelTextView.Text = feedbackLabel;
            ComplimentLabelTextView.Text = complimentsLabel;
            IntroductionLabelTextView.Text = introductionLabel;
            AboutLabelTextView.Text = aboutLabel;
            WhatIsBrireDorLabelTextView.Text = whatIsBriredorLabel;
            BrireDorIntroTextView.Text = briredorIntroLabel;

            MyProfileImageView.SetImageBitmap(GetRoundedShapeImage(BitmapFactory.DecodeByteArray(profileImage, 0, profileImage.Length), 40)); // set the Image for the circular ImageView

            // Same by-prefix colouring as the cover page, but in the pie-chart highlight colour.
            string resultString = $"{byLabel} {profile.Name}";
            SpannableString wordtoSpan = new SpannableString(resultString);
            wordtoSpan.SetSpan(new ForegroundColorSpan(GetColorFromResource(Resource.Color.PieChartHighlighColor)), 0, byLabel.Length, SpanTypes.ExclusiveExclusive);
            ProfileNameTextView.TextFormatted = wordtoSpan;

            // summaryLabel is a composite format string: {0} receives the from month and {1} the
            // to month, each as month name and year. A placeholder index above 1 throws
            // FormatException. The profile name is then put in front, and only its characters are
            // highlighted.
            string summaryText = string.Format(summaryLabel, fromDate.ToString("MMMM yyyy"), toDate.ToString("MMMM yyyy"));
            resultString = $"{profile.Name} {summaryText}";
            SpannableString wordtoSpan1 = new SpannableString(resultString);
            wordtoSpan1.SetSpan(new ForegroundColorSpan(GetColorFromResource(Resource.Color.SummaryHightLightColor)), 0, profile.Name.Length, SpanTypes.ExclusiveExclusive);
            SummaryTextView.TextFormatted = wordtoSpan1;

            //api 26 above
            if (BuildVersionCodes.O <= Build.VERSION.SdkInt)
            {
                // JustificationMode exists only from API 26, so older devices keep the layout's
                // default alignment.
                ProjectDescriptionTextView.JustificationMode = BrireDorIntroTextView.JustificationMode = SummaryTextView.JustificationMode = JustificationMode.InterWord;
            }

            ProjectDescriptionTextView.Text = portfolioItem.Description;

            // Tints the two pie-chart backgrounds, button colour for feedback and feedback colour
            // for compliments; both backgrounds must be GradientDrawables.
            SetDrawableBackgroundColor(FeedbackSetPieChartImageView.Background as GradientDrawable,
                                           Android.Support.V4.Content.ContextCompat.GetColor(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, Resource.Color.ButtonColor));

            SetDrawableBackgroundColor(ComplimentSetPieChartImageView.Background as GradientDrawable,
                                           Android.Support.V4.Content.ContextCompat.GetColor(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, Resource.Color.FeedbackColor));

            // Every item that is not FeedbackReceived is counted as a compliment by the
            // subtraction below. For example, 5 items with 2 feedback items show "2x" and "3x".
            int? feedbackCount = portfolioItem.PortfolioOverviewItems.Where(P => P.OverviewType == OverviewType.FeedbackReceived).ToList()?.Count;

            TotalFeedbackExtTextView.TextFormatted = new SpannableString($"{feedbackCount}x"); //feedback

            TotalComplimentExtTextView.TextFormatted = new SpannableString($"{portfolioItem.PortfolioOverviewItems?.Count - feedbackCount}x"); //compliment

            sampleView.LayoutParameters = new ViewGroup.LayoutParams(document.PageWidth, document.PageHeight);
            RelativeLayout childRelativeLayout = sampleView.FindViewById<RelativeLayout>(Resource.Id.relativeLayout);
            childRelativeLayout.LayoutParameters.Width = document.PageWidth;
            childRelativeLayout.LayoutParameters.Height = document.PageHeight;
            sampleView.Measure(document.PageWidth, document.PageHeight);
            sampleView.Layout(0, 0, document.PageWidth, document.PageHeight);

            return sampleView;
        }

        /// <summary>
        /// Mutate gives this drawable its own state, so the colour change does not spread to other
        /// drawables loaded from the same resource. A null drawable throws here.
        /// </summary>
        public void SetDrawableBackgroundColor(GradientDrawable bgDrawable, int color)
        {
            bgDrawable.Mutate();
            bgDrawable.SetColor(color);
        }

        /// <summary>
        /// Builds one page for one overview item. The layout variant depends on whether the item
        /// has an image path, and pageNumber is printed as given.
        /// </summary>
        private View GetPdfComplimentFeedbackView(ListViewItem<OverviewItem> listViewItem, PrintedPdfDocument document, int pageNumber)
        {
            View sampleView = LayoutInflater.From(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity).Inflate(string.IsNullOrEmpty(listViewItem.PortfolioImagePath) ? Resource.Layout.PdfUi_Compliment_Feedback : Resource.Layout.PdfUi_Compliment_Feedback_withImage, null);

            var OverviewImageView = sampleView.FindViewById<ImageView>(Resource.Id.OverviewImageView);
            var ImageViewIcon = sampleView.FindViewById<ImageView>(Resource.Id.ImageViewIcon);
            var OverviewLabel = sampleView.FindViewById<TextView>(Resource.Id.OverviewLabel);
            var ProjectTitleLabel = sampleView.FindViewById<TextView>(Resource.Id.ProjectTitle);
            var OverviewTextView = sampleView.FindViewById<TextView>(Resource.Id.OverviewTextView);
            var PageCounterTextView = sampleView.FindViewById<TextView>(Resource.Id.PageCounterTextView);

            OverviewLabel.SetTypeface(pdfHeavyFont, TypefaceStyle.Normal);
            ProjectTitleLabel.SetTypeface(pdfHeavyFont, TypefaceStyle.Normal);
            OverviewTextView.SetTypeface(pdfHeavyFont, TypefaceStyle.Normal);
            PageCounterTextView.SetTypeface(pdfHeavyFont, TypefaceStyle.Normal);
            PageCounterTextView.Text = $"{pageLabel} {pageNumber}";

            // For feedback, the Model is read as Feedback. Its subject becomes the heading and the
            // item subtitle the body text.
            if (listViewItem.OverviewType == OverviewType.FeedbackReceived)
            {
                Feedback feedback = listViewItem.Model as Feedback;
                SetDrawableBackgroundColor(ImageViewIcon.Background as GradientDrawable,
                                           Android.Support.V4.Content.ContextCompat.GetColor(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, Resource.Color.FeedbackColor));
                OverviewLabel.Text = feedback.Subject;
                OverviewTextView.Text = listViewItem.Subtitle;
                ProjectTitleLabel.Text = feedbackLabel;
            }
            else
            {
                // Any type other than FeedbackReceived takes this branch. The Model must be a
                // Compliment, or the as-cast gives null and reading Type throws. The heading is
                // hidden, and the compliment icon is shown on the badge and, when there is no
                // image, also in the main image view.
                Compliment compliment = listViewItem.Model as Compliment;
                SetDrawableBackgroundColor(ImageViewIcon.Background as GradientDrawable,
                                           Android.Support.V4.Content.ContextCompat.GetColor(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, Resource.Color.ButtonColor));
                ImageViewIcon.SetImageResource(GetComplimentDrawable(compliment.Type));

                if (string.IsNullOrEmpty(listViewItem.PortfolioImagePath))
                {
                    OverviewImageView.SetImageResource(GetComplimentDrawable(compliment.Type));
                    OverviewImageView.SetColorFilter(new Color(ResourcesCompat.GetColor(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources, Resource.Color.ImageCaptionBackgroundColor, null)));
                }
                ImageViewIcon.SetColorFilter(new Color(ResourcesCompat.GetColor(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources, Resource.Color.MainColor, null)));
                OverviewLabel.Visibility = ViewStates.Gone;

                OverviewTextView.Text = listViewItem.Subtitle;
                ProjectTitleLabel.Text = complimentLabel;
            }


            // The image is set only when the path points to an existing file. It is clipped to the
            // outline from CustomViewOutlineProvider, which is given 10 dp converted to pixels.
            if (!string.IsNullOrEmpty(listViewItem.PortfolioImagePath))
            {
                var fileInfo = new Java.IO.File(listViewItem.PortfolioImagePath);
                if (fileInfo.Exists())
                {
                    OverviewImageView.SetImageURI(Android.Net.Uri.FromFile(fileInfo));
                    OverviewImageView.OutlineProvider = new CustomViewOutlineProvider((int)(10 * Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics.Density), 0.5f);
                    OverviewImageView.ClipToOutline = true;
                }

            }
            sampleView.LayoutParameters = new ViewGroup.LayoutParams(document.PageWidth, document.PageHeight);
            RelativeLayout childRelativeLayout = sampleView.FindViewById<RelativeLayout>(Resource.Id.relativeLayout);
            childRelativeLayout.LayoutParameters.Width = document.PageWidth;
            childRelativeLayout.LayoutParameters.Height = document.PageHeight;
            sampleView.Measure(document.PageWidth, document.PageHeight);
            sampleView.Layout(0, 0, document.PageWidth, document.PageHeight);

            return sampleView;
        }

        /// <summary>
        /// Decodes in two passes. The first pass reads only the image bounds, without allocating
        /// pixels. The sample size is then computed from those bounds, and the second pass decodes
        /// the reduced bitmap.
        /// </summary>
        public Bitmap GetSampledBitmapFromFilePath(string filePath, int reqWidth, int reqHeight)
        {
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;
            BitmapFactory.DecodeFile(filePath, options);

            options.InSampleSize = GetSampleSize(options, reqWidth, reqHeight);
            options.InJustDecodeBounds = false;

            return BitmapFactory.DecodeFile(filePath, options);
        }

        /// <summary>
        /// Returns the largest power of two that keeps both halved dimensions, divided by it, at or
        /// above the request. For example, a 1500×2000 image with a 170×270 request has halves
        /// 750×1000. Size 2 passes (375, 500), size 4 fails at 250 &lt; 270, so the result is 4,
        /// giving 375×500. Images no larger than the request get 1.
        /// </summary>
        private int GetSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = height / 2;
                int halfWidth = width / 2;

                while ((halfHeight / inSampleSize) >= reqHeight
                        && (halfWidth / inSampleSize) >= reqWidth)
                {
                    inSampleSize *= 2;
                }
            }

            return inSampleSize;
        }
    }
}
