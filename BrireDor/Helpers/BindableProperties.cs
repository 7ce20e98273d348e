/*
 * Attached bindable properties for a string unique ID and a string tag. Extension getters and
 * setters let any BindableObject, such as a view, store and read these values through the bindable
 * property system.
 */
using Xamarin.Forms;

namespace BrireDor.Helpers
{
    public static class BindableProperties
    {
        /// <summary>
        /// Registered under the name "UniqueID" with a null default, so GetUniqueID returns null
        /// until a value is set; Tag below follows the same pattern.
        /// </summary>
        public static readonly BindableProperty UniqueIDProperty =
      BindableProperty.Create("UniqueID", typeof(string), typeof(BindableProperties), null);
        public static string GetUniqueID(this BindableObject bindable)
        {
            return (string)bindable.GetValue(BindableProperties.UniqueIDProperty);
        }
        public static void SetUniqueID(this BindableObject bindable, string value)
        {
            bindable.SetValue(BindableProperties.UniqueIDProperty, value);
        }

        public static readonly BindableProperty TagProperty =
     BindableProperty.Create("Tag", typeof(string), typeof(BindableProperties), null);
        public static string GetTag(this BindableObject bindable)
        {
            return (string)bindable.GetValue(BindableProperties.TagProperty);
        }
        public static void SetTag(this BindableObject bindable, string value)
        {
            bindable.SetValue(BindableProperties.TagProperty, value);
        }
    }
}
