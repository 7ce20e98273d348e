/*
 * Gives an Android view a shadow. It converts the shared effect's elevation and radius from dp to
 * pixels, installs CustomViewOutlineProvider to shape the shadow, and lets the parent draw outside
 * the child's bounds.
 */
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Views;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


namespace BrireDor.Droid.Effects
{
    public class ElevationEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            var control = Control ?? Container;

            var effect = (BrireDor.Effects.ElevationEffect)Element.Effects.FirstOrDefault(e => e is BrireDor.Effects.ElevationEffect);
            if (control != null && effect != null)
            {
                // The value is dp times screen density, so Elevation 4 at density 2.0 gives 8 px.
                var elevation = effect.Elevation * control.Context.Resources.DisplayMetrics.Density;
                var radius = (int)(effect.Radius * control.Context.Resources.DisplayMetrics.Density);
                control.Elevation = elevation;
                control.OutlineProvider = new CustomViewOutlineProvider(radius, effect.ShadowRange);
                // The view is left unclipped, so its content keeps square corners while the shadow
                // uses the rounded outline.
                control.ClipToOutline = false;
                if (control.Parent is ViewGroup)
                {
                    var viewGroup = (ViewGroup)control.Parent;
                    // Without turning off clipping on the parent, the shadow would be cut at the
                    // view's edges.
                    viewGroup.SetClipToPadding(false);
                    viewGroup.SetClipChildren(false);
                }
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
