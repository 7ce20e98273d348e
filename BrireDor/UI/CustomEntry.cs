/*
 * Adds four bindable properties to the Xamarin.Forms Entry: a validity flag and three underline
 * colors. Each CLR property is a thin wrapper over GetValue and SetValue, so its value can come
 * from XAML, styles or bindings, and change notifications come from BindableObject. The class
 * never reads these values itself; they only take effect where other code reads them.
 */
using Xamarin.Forms;

namespace BrireDor.UI
{
    public class CustomEntry : Entry
    {
        /// <summary>
        /// Defaults to true, so an entry counts as valid until something sets it to false.
        /// </summary>
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(CustomEntry), true);

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public static readonly BindableProperty UnderlineColorProperty =
            BindableProperty.Create(nameof(UnderlineColor), typeof(Color), typeof(CustomEntry), Color.Default);

        public Color UnderlineColor
        {
            get { return (Color)GetValue(UnderlineColorProperty); }
            set { SetValue(UnderlineColorProperty, value); }
        }

        public static readonly BindableProperty UnderlineColorWhenInvalidProperty =
            BindableProperty.Create(nameof(UnderlineColorWhenInvalid), typeof(Color), typeof(CustomEntry), Color.Default);

        public Color UnderlineColorWhenInvalid
        {
            get { return (Color)GetValue(UnderlineColorWhenInvalidProperty); }
            set { SetValue(UnderlineColorWhenInvalidProperty, value); }
        }

        public static readonly BindableProperty UnderlineActiveColorProperty =
            BindableProperty.Create(nameof(UnderlineActiveColor), typeof(Color), typeof(CustomEntry), Color.Default);

        public Color UnderlineActiveColor
        {
            get { return (Color)GetValue(UnderlineActiveColorProperty); }
            set { SetValue(UnderlineActiveColorProperty, value); }
        }
    }
}
