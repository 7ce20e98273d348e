/*
 * Routing effect resolved by its ID string that carries the corners to round, the radius, the fill
 * color and the stroke width and color.
 */
using Xamarin.Forms;

namespace BrireDor.Effects
{
    public class RoundCornersBackgroundEffect : RoutingEffect
    {
        public CornersFor Corners { get; set; }

        public int CornerRadius { get; set; }

        public Color BackGroundColor { get; set; }

        public int StrokeWidth { get; set; }

        public Color StrokeColor { get; set; }

        public RoundCornersBackgroundEffect() : base("BrireDor.Effects.RoundCornersBackgroundEffect")
        {
        }
    }
}
