using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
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
            // With no current activity, the null-conditional calls skip every step.
            var activity = CrossCurrentActivity.Current.Activity;
            // StateAlwaysHidden keeps the keyboard from coming back when the window regains focus.
            // The call below hides a keyboard that is already shown.
            activity?.Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
            var inputMethodManager = (InputMethodManager)activity?.GetSystemService(Context.InputMethodService);
            inputMethodManager?.HideSoftInputFromWindow(activity.Window.DecorView.WindowToken, HideSoftInputFlags.None);
        }
    }
}
