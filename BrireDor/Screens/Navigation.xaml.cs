/*
 * Defines a tabbed page type whose constructor performs no setup of its own.
 */
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens
{
    [XamlCompilation(XamlCompilationOptions.SkipDefaultCompilation)]
    public partial class Navigation : Xamarin.Forms.TabbedPage
    {
        public Navigation()
        {
        }
    }
}
