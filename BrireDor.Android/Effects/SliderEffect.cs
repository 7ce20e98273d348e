/*
 * Restyles an Android SeekBar from the shared effect. It loads a layered progress drawable, tints
 * its progress layer, colors its background layer, and then sets a custom thumb.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.Linq;
using Android.Support.V4.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using BrireDor.Effects;
using Android.Widget;

namespace BrireDor.Droid.Effects
{
    public class SliderEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            SeekBar control=  Control as SeekBar;

            var effect = (BrireDor.Effects.SliderEffect)Element.Effects.FirstOrDefault(e => e is BrireDor.Effects.SliderEffect);

            control.ProgressDrawable = ContextCompat.GetDrawable(control.Context, Resource.Drawable.custom_progress_drawable);
            LayerDrawable layerDrawableFG = (LayerDrawable)control.ProgressDrawable;
            // Mutate keeps these color changes from reaching other SeekBars that load the same
            // resource.
            layerDrawableFG.Mutate();
            // Layers are looked up by the platform's progress and background ids, so the resource
            // has to use those ids.
            var clipDrawable = (ClipDrawable)layerDrawableFG.FindDrawableByLayerId(Android.Resource.Id.Progress);
            // SrcIn paints the progress color inside the clip layer's own shape, which keeps its
            // outline.
            clipDrawable.SetColorFilter(effect.ProgressColor.ToAndroid(),PorterDuff.Mode.SrcIn);
            var gradientDrawables = (GradientDrawable)layerDrawableFG.FindDrawableByLayerId(Android.Resource.Id.Background);
            gradientDrawables.SetColor(effect.BackGroundColor.ToAndroid());
            control.ProgressDrawable = layerDrawableFG;
            control.ThumbOffset = 40;
            control.SetThumb(ContextCompat.GetDrawable(control.Context, Resource.Drawable.custom_progress_control));

    }

        protected override void OnDetached()
        {

        }
    }
}
