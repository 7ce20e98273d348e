/*
 * Extends the Xamarin.Forms Editor with bindable properties for a hint, its color, whether the
 * hint is shown, validity, and a three-state expansion flag. Setting Hint copies it into the
 * built-in Placeholder. Every text change recomputes IsHintEnabled, so that flag tracks whether
 * the editor is empty. HintColor, IsValid and IsExpanded are only stored here.
 */
using Xamarin.Forms;

namespace BrireDor.UI
{
    public class ExtendedEditorControl : Editor
    {
        public ExtendedEditorControl()
        {
            // IsHintEnabled becomes true for null or empty text and false otherwise. For example,
            // typing "a" sets it to false, and deleting that character sets it to true again.
            TextChanged += (sender, e) => IsHintEnabled = string.IsNullOrEmpty(e.NewTextValue);
        }

        /// <summary>
        /// The callback copies each new Hint into Placeholder, but not the other way round, so
        /// setting Placeholder directly leaves Hint unchanged.
        /// </summary>
        public static readonly BindableProperty HintProperty =
            BindableProperty.Create(nameof(Hint), typeof(string), typeof(ExtendedEditorControl), null, propertyChanged: (b, o, n) => ((ExtendedEditorControl)b).Placeholder = (string)n);

        public string Hint
        {
            get { return (string)GetValue(HintProperty); }
            set { SetValue(HintProperty, value); }
        }

        public static readonly BindableProperty HintColorProperty =
            BindableProperty.Create(nameof(HintColor), typeof(Color), typeof(ExtendedEditorControl), Color.Default);

        public Color HintColor
        {
            get { return (Color)GetValue(HintColorProperty); }
            set { SetValue(HintColorProperty, value); }
        }

        /// <summary>
        /// Starts as true to match an editor that starts empty. Only the TextChanged handler
        /// updates it afterwards.
        /// </summary>
        public static readonly BindableProperty IsHintEnabledProperty =
            BindableProperty.Create(nameof(IsHintEnabled), typeof(bool), typeof(ExtendedEditorControl), true);

        public bool IsHintEnabled
        {
            get { return (bool)GetValue(IsHintEnabledProperty); }
            set { SetValue(IsHintEnabledProperty, value); }
        }

        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(ExtendedEditorControl), true);

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        /// <summary>
        /// The property is nullable with null as the default, so an unset state can be told apart
        /// from false and true.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool?), typeof(ExtendedEditorControl), null);

        public bool? IsExpanded
        {
            get { return (bool?)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }
    }
}
