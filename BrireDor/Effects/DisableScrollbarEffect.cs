/*
 * Routing effect resolved through its ID string, carrying one settable boolean flag.
 */
using Xamarin.Forms;
namespace BrireDor.Effects
{
public class DisableScrollbarEffect : RoutingEffect
	{
		public bool IsSelectableTransperent
		{
			set;get;

		}
		
		public DisableScrollbarEffect() : base("BrireDor.Effects.DisableScrollbarEffect")
		{
		}
	}
}
