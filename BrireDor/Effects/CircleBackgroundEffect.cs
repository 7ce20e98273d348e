/*
 * Describes a circular background through a RoutingEffect, which is resolved by the ID string
 * passed to the base constructor. The shape settings are plain properties without change
 * notification. The color can also be attached to a view as a bindable property.
 */
using Xamarin.Forms;
using BrireDor.Helpers;

namespace BrireDor.Effects
{
    public class CircleBackgroundEffect : RoutingEffect
    {
        /// <summary>
        /// This attached property defaults to Color.Default and is read and written through the two
        /// static accessors.
        /// </summary>
        public static readonly BindableProperty EffectColorProperty = BindableProperty.Create("EffectColor", typeof(Color), typeof(BindableProperties), Color.Default);

        public static Color GetEffectColor(BindableObject view)
        {
            return (Color)view.GetValue(EffectColorProperty);
        }

        public static void SetEffectColor(BindableObject view, Color value)
        {
            view.SetValue(EffectColorProperty, value);
        }

        public int Number { get; set; }

        public Color StrokeColor { get; set; }

        public Color BackgroundColor { get; set; }

        public int StrokeWidth { get; set; }

        public int Dimension { get; set; }

        public CircleBackgroundEffect() : base("BrireDor.Effects.CircleBackgroundEffect")
        {

        }
    }
}
