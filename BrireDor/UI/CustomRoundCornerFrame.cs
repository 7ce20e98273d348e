/*
 * Adds three bindable properties to the Xamarin.Forms Frame: which corners to round, a stroke
 * color and a stroke width. They default to CornersFor.All, Color.Default and 0. The class only
 * stores these values and draws nothing itself.
 */
using BrireDor.Effects;
using Xamarin.Forms;

namespace BrireDor.UI
{
    public class CustomRoundCornerFrame : Frame
    {
        public static readonly BindableProperty CornersProperty =
            BindableProperty.Create(nameof(Corners), typeof(CornersFor), typeof(CustomRoundCornerFrame), CornersFor.All);

        public CornersFor Corners
        {
            get { return (CornersFor)GetValue(CornersProperty); }
            set { SetValue(CornersProperty, value); }
        }

        public static readonly BindableProperty StrokeColorProperty =
            BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(CustomRoundCornerFrame), Color.Default);

        public Color StrokeColor
        {
            get { return (Color)GetValue(StrokeColorProperty); }
            set { SetValue(StrokeColorProperty, value); }
        }

        /// <summary>
        /// The property is an int, so a fractional width such as 1.5 can't be stored; the default
        /// of 0 gives no stroke width.
        /// </summary>
        public static readonly BindableProperty StrokeWidthProperty =
            BindableProperty.Create(nameof(StrokeWidth), typeof(int), typeof(CustomRoundCornerFrame), 0);

        public int StrokeWidth
        {
            get { return (int)GetValue(StrokeWidthProperty); }
            set { SetValue(StrokeWidthProperty, value); }
        }
    }
}
