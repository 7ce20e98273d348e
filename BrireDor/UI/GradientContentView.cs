/*
 * Adds bindable start color, end color and orientation properties to ContentView. They default to
 * Color.Default, Color.Default and GradientOrientation.Vertical. The class only stores these
 * values and draws nothing itself.
 */
using Xamarin.Forms;

namespace BrireDor.UI
{
    public class GradientContentView : ContentView
    {
        public static readonly BindableProperty StartColorProperty =
            BindableProperty.Create(nameof(StartColor), typeof(Color), typeof(GradientContentView), Color.Default);

        public Color StartColor
        {
            get { return (Color)GetValue(StartColorProperty); }
            set { SetValue(StartColorProperty, value); }
        }

        public static readonly BindableProperty EndColorProperty =
            BindableProperty.Create(nameof(EndColor), typeof(Color), typeof(GradientContentView), Color.Default);

        public Color EndColor
        {
            get { return (Color)GetValue(EndColorProperty); }
            set { SetValue(EndColorProperty, value); }
        }

        /// <summary>
        /// Reads back as Vertical until a value is set.
        /// </summary>
        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(GradientOrientation), typeof(GradientContentView), GradientOrientation.Vertical);

        public GradientOrientation Orientation
        {
            get { return (GradientOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }
    }
}
