/*
 * Routing effect resolved by its ID string that carries elevation, radius and shadow range as
 * plain properties.
 */
using Xamarin.Forms;

namespace BrireDor.Effects
{
    public class ElevationEffect : RoutingEffect
    {
        public int Elevation { get; set; }

        public int Radius { get; set; }

        public float ShadowRange { get; set; }

        public ElevationEffect() : base("BrireDor.Effects.ElevationEffect")
        {

        }
    }
}
