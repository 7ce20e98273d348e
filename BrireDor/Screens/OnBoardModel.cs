/*
 * Plain data holder for one item: header and description text, two image strings and a Thickness
 * margin, all set by the constructor and still writable through public setters.
 */
using Xamarin.Forms;

namespace BrireDor.Screens
{
    public class OnBoardModel
    {
        public string BackgroundImage { get; set; }
        public string ForegroundImage { get; set; }
        public string HeaderText { get; set; }
        public string DescriptionText { get; set; }
        public Thickness ItemMargin { get; set; }

        /// <summary>
        /// Arguments go header, description, then background and foreground image, which is not the
        /// property order, so callers must follow this order.
        /// </summary>
        public OnBoardModel(string headerText, string descriptionText, string backgroundImage, string foregroundImage, Thickness itemMargin)
        {
            BackgroundImage = backgroundImage;
            ForegroundImage = foregroundImage;
            HeaderText = headerText;
            DescriptionText = descriptionText;
            ItemMargin = itemMargin;
        }
    }
}
