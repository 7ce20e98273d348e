/*
 * Internal routing effect with no settings, resolved by its ID string.
 */
using Xamarin.Forms;

namespace BrireDor.Effects
{
    class ScrollModeEffect : RoutingEffect
    {
        public ScrollModeEffect() : base("BrireDor.Effects.ScrollModeEffect")
        {
        }
    }
}
