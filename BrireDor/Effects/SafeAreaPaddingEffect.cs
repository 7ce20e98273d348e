/*
 * Routing effect with no settings, resolved by its ID string.
 */
using Xamarin.Forms;
namespace BrireDor.Effects
{
	public class SafeAreaPaddingEffect : RoutingEffect
	{
		public SafeAreaPaddingEffect() : base("BrireDor.Effects.SafeAreaPaddingEffect")
		{
		}
	}
}
