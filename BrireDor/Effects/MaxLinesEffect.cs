/*
 * Routing effect resolved by its ID string that carries a MaxLines count.
 */
using Xamarin.Forms;

namespace BrireDor.Effects
{
    public class MaxLinesEffect : RoutingEffect
    {
        public int MaxLines { get; set; }

        public MaxLinesEffect() : base("BrireDor.Effects.MaxLinesEffect")
        {
        }
    }
}
