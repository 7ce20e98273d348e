/*
 * Replaces a view's background with a GradientDrawable built in code: a fill color, a corner
 * radius on only the corners the shared effect selects, and an optional stroke. Radius and stroke
 * width arrive in dp and are scaled by screen density. GetCorenerRadius then expands the chosen
 * corners into the eight-value radii array Android expects. Because each view gets a new drawable,
 * setting its color affects no other view.
 */
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using System.Linq;
using Android.Graphics.Drawables;
using BrireDor.Effects;
using Android.Content.Res;
using Android.Util;

namespace BrireDor.Droid.Effects
{
    class RoundCornersBackgroundEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            var control = Control ?? Container;

            var effect = (BrireDor.Effects.RoundCornersBackgroundEffect)Element.Effects.FirstOrDefault(e => e is BrireDor.Effects.RoundCornersBackgroundEffect);
            // For example, CornerRadius 8 at density 3.0 gives 24 px.
            float corner_Radius = (effect.CornerRadius * control.Context.Resources.DisplayMetrics.Density);
            var allCornerRadius = GetCorenerRadius(effect.Corners, corner_Radius);
            GradientDrawable shape = new GradientDrawable();
            // The array holds an x and a y radius for each corner, in the order top-left,
            // top-right, bottom-right, bottom-left.
            shape.SetCornerRadii(allCornerRadius);
            shape.SetColor(ColorStateList.ValueOf(effect.BackGroundColor.ToAndroid()));
            // Add Stroke if width available
            if (effect.StrokeWidth != 0)
            {
                // SetStroke truncates the width to whole pixels: 1.5 dp at density 1.5 gives 2.25,
                // which is drawn as 2 px.
                float stroke_Width = (effect.StrokeWidth * control.Context.Resources.DisplayMetrics.Density);
                shape.SetStroke((int)stroke_Width, effect.StrokeColor.ToAndroid());
            }

            control.SetBackground(shape);
        }

        protected override void OnDetached()
        {
        }

        /// <summary>
        /// Each corner takes two slots, so LeftOnly fills slots 0–1 and 6–7. Any value not listed
        /// here rounds all four corners.
        /// </summary>
        private float[] GetCorenerRadius(BrireDor.Effects.CornersFor corners, float radius)
        {
            switch (corners)
            {
                case CornersFor.All:
                    return new float[] { radius, radius, radius, radius, radius, radius, radius, radius };
                case CornersFor.TopLeft:
                    return new float[] { radius, radius, 0, 0, 0, 0, 0, 0 };
                case CornersFor.TopRight:
                    return new float[] { 0, 0, radius, radius, 0, 0, 0, 0 };
                case CornersFor.BottomRight:
                    return new float[] { 0, 0, 0, 0, radius, radius, 0, 0 };
                case CornersFor.BottomLeft:
                    return new float[] { 0, 0, 0, 0, 0, 0, radius, radius };
                case CornersFor.TopOnly:
                    return new float[] { radius, radius, radius, radius, 0, 0, 0, 0 };
                case CornersFor.BottomOnly:
                    return new float[] { 0, 0, 0, 0, radius, radius, radius, radius };
                case CornersFor.RightOnly:
                    return new float[] { 0, 0, radius, radius, radius, radius, 0, 0 };
                case CornersFor.LeftOnly:
                    return new float[] { radius, radius, 0, 0, 0, 0, radius, radius };
                default:
                    return new float[] { radius, radius, radius, radius, radius, radius, radius, radius };
            }
        }
    }
}
