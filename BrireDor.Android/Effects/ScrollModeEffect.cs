/*
 * Sets the over-scroll mode of the native ListView behind a Forms element, found as its Control or
 * Container, to Always. The edge effect then shows even when the content fits.
 */
using Android.Widget;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ListView = Android.Widget.ListView;


namespace BrireDor.Droid.Effects {
	public class ScrollModeEffect : PlatformEffect {
		protected override void OnAttached()
		{
			ListView control = null;

			if (Control is ListView)
				control = Control as ListView;
			else if (Container is ListView)
				control = Container as ListView;

			if (control != null)
			{
				control.OverScrollMode = Android.Views.OverScrollMode.Always;
			}
		}

		protected override void OnDetached()
		{
		}
	}
}
