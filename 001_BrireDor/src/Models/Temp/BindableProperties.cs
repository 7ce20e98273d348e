using Xamarin.Forms;

namespace BrireDor.Helpers
{
    public class BindableProperties
    {
        public static readonly BindableProperty UniqueIDProperty =
      BindableProperty.Create("UniqueID", typeof(string), typeof(BindableProperties), null);
        public static string GetUniqueID(BindableObject bindable)
        {
            return (string)bindable.GetValue(BindableProperties.UniqueIDProperty);
        }
        public static void SetUniqueID(BindableObject bindable, string value)
        {
            bindable.SetValue(BindableProperties.UniqueIDProperty, value);
        }

        public static readonly BindableProperty TagProperty =
     BindableProperty.Create("Tag", typeof(string), typeof(BindableProperties), null);
        public static string GetTag(BindableObject bindable)
        {
            return (string)bindable.GetValue(BindableProperties.TagProperty);
        }
        public static void SetTag(BindableObject bindable, string value)
        {
            bindable.SetValue(BindableProperties.TagProperty, value);
        }
    }
}
