using Android.App;
using Android.Content.PM;
using Android.OS;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BrireDor.Droid.Services;

namespace BrireDor.Droid
{
    [Activity(Label = "BrireDor", Icon = "@drawable/BriredorLogo", ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Forms must be initialised before LoadApplication, and CrossCurrentActivity before
            // services read its Activity.
            Forms.Init(this, savedInstanceState);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);

            // App gets the notification JSON only when launched from a notification; otherwise it
            // gets an empty string.
            var pushNotificationData = Intent.GetBooleanExtra("isFromNotification", false) ? Intent.GetStringExtra("data") : string.Empty;
            LoadApplication(new App(new AnalyticsService(this), pushNotificationData));
        }
    }
}
