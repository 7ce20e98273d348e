using System.Linq;
using Android.Content;
using Android.Views;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BrireDor.Effects;
using Android.Support.V4.Content;

namespace BrireDor.Droid.Effects
{
    /// <summary>
    /// Android side of CircleBackgroundEffect. It sets the native background once, on attach. A
    /// nonzero Number selects a prebuilt drawable. Otherwise a circle drawable is tinted at run
    /// time.
    /// </summary>
    public class CircleBackgroundEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            // Control is null for layout elements, so the background goes on the Container view
            // instead.
            var control = Control ?? Container;

            // Only the first effect of this type on the element is read.
            var effect = (BrireDor.Effects.CircleBackgroundEffect)Element.Effects.FirstOrDefault(e => e is BrireDor.Effects.CircleBackgroundEffect);
            if (control != null && effect != null)
            {
                // A nonzero Number uses a fixed drawable and ignores the colour and stroke
                // properties. Values outside 1 to 10 match no case and leave the background
                // unchanged.
                if (effect.Number != 0)
                {
                    switch (effect.Number)
                    {
                        case 1:
                            control.SetBackgroundResource(Resource.Drawable.rediusBlue);
                            break;
                        case 2:
                            control.SetBackgroundResource(Resource.Drawable.rediusGreen);
                            break;
                        case 3:
                            control.SetBackgroundResource(Resource.Drawable.rediusYellow);
                            break;
                        case 4:
                            control.SetBackgroundResource(Resource.Drawable.rediusBufPink);
                            break;
                        case 5:
                            control.SetBackgroundResource(Resource.Drawable.rediusBufBlue);
                            break;
                        case 6:
                            control.SetBackgroundResource(Resource.Drawable.rediusOrange);
                            break;
                        case 7:
                            control.SetBackgroundResource(Resource.Drawable.rediusPink);
                            break;
                        case 8:
                            control.SetBackgroundResource(Resource.Drawable.rediusBuf);
                            break;
                        case 9:
                            control.SetBackgroundResource(Resource.Drawable.rediusBufGreen);
                            break;
                        case 10:
                            control.SetBackgroundResource(Resource.Drawable.rediusPurple);
                            break;
                    }
                }
                else
                {
                    // A StrokeWidth of 0 means no border, so the plain circle drawable is used.
                    if (effect.StrokeWidth == 0)
                    {
                        GradientDrawable gradientDrawable = (GradientDrawable)ContextCompat.GetDrawable(control.Context, Resource.Drawable.gd_circle);

                        var background_Color = effect.BackgroundColor;
                        // Only this branch falls back to GetEffectColor for a Default colour. The
                        // stroked branch below passes BackgroundColor as given.
                        if (background_Color == Color.Default)
                            background_Color = BrireDor.Effects.CircleBackgroundEffect.GetEffectColor(Element);
                        SetDrawableBackgroundColor(gradientDrawable, background_Color);

                        control.SetBackground(gradientDrawable);

                    }
                    else
                    {
                        GradientDrawable gradientDrawable = (GradientDrawable)ContextCompat.GetDrawable(control.Context, Resource.Drawable.gd_circle_with_stroke);

                        SetDrawableBackgroundColor(gradientDrawable, effect.BackgroundColor);

                        SetDrawableStrokeColor(control.Context, gradientDrawable, effect.StrokeColor, effect.StrokeWidth);

                        control.SetBackground(gradientDrawable);
                    }
                }
            }
        }


        protected override void OnElementPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            
        }

        public void SetDrawableBackgroundColor(GradientDrawable bgDrawable, Color color)
        {
            // When drawable doesnt have Mutate() it'll changes all other drawables with same id,
            // Because this drawable will share all the same state
            // https://developer.android.com/reference/android/graphics/drawable/Drawable#mutate()
            // form Docs : 
            /*
               Make this drawable mutable. This operation cannot be reversed. 
               A mutable drawable is guaranteed to not share its state with any other drawable.
               This is especially useful when you need to modify properties of drawables loaded 
               from resources. By default, all drawables instances loaded from the same resource 
               share a common state; if you modify the state of one instance, all the other 
               instances will receive the same modification
             */
            // After Mutate we can set color for that handle
            bgDrawable.Mutate();
            bgDrawable.SetColor(color.ToAndroid());

        }

        /// <summary>
        /// strokeWidth is in dp and is converted to whole pixels.
        /// </summary>
        public void SetDrawableStrokeColor(Context context, GradientDrawable bgDrawable, Color color, int strokeWidth = 1)
        {


            // The cast truncates the result. For example, 2 dp at density 2.75 gives 5.5, which
            // becomes 5 px.
            var _strokeWidth = (int)(strokeWidth * context.Resources.DisplayMetrics.Density);

            // Mutate first, so the stroke applies only to this instance and not to other drawables
            // loaded from the same resource.
            bgDrawable.Mutate();
            bgDrawable.SetStroke(_strokeWidth, color.ToAndroid());

        }

        protected override void OnDetached()
        {

        }
    }
}
