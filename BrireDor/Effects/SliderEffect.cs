/*
 * Routing effect resolved by its ID string that carries progress, background and thumb colors as
 * plain properties.
 */
using Xamarin.Forms;

namespace BrireDor.Effects
{
    public class SliderEffect : RoutingEffect
    {
        public Color ProgressColor { get; set; }

        public Color BackGroundColor { get; set; }

        public Color ThumbColor { get; set; }

        public SliderEffect() : base("BrireDor.Effects.SliderEffect")
        {
        }
    }
}
