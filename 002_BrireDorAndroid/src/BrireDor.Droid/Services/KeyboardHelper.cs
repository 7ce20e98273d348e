using Android.Views;
using BrireDor.Droid.Services;
using BrireDor.Services.DependencyServices;
using Plugin.CurrentActivity;
using Xamarin.Forms;

[assembly: Dependency(typeof(KeyboardHelper))]
namespace BrireDor.Droid.Services
{
    public class KeyboardHelper : IKeyboardHelper
    {
        public void HideKeyboard()
        {
            CrossCurrentActivity.Current.Activity?.Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
        }
    }
}
