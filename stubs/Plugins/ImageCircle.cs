// Stand-in for ImageCircle.Forms.Plugin (the CircleImage control).
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public partial class CircleImage : Image
    {
        /// <summary>
        /// The plug-in also defines BorderColor and BorderThickness.
        /// </summary>
        public static readonly BindableProperty FillColorProperty =
            BindableProperty.Create(nameof(FillColor), typeof(Color), typeof(CircleImage), Color.Transparent);

        public Color FillColor
        {
            get => (Color)GetValue(FillColorProperty);
            set => SetValue(FillColorProperty, value);
        }
    }
}
