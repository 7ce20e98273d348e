using Android.App;
using Android.Content;
using Android.OS;

namespace BrireDor.Droid
{
    /// <summary>
    /// NoHistory keeps this activity off the back stack, so Back from MainActivity does not return
    /// here.
    /// </summary>
    [Activity(Label = "BrireDor", Icon = "@drawable/BriredorLogo", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var intent = new Intent(this, typeof(MainActivity));
            if (Intent.Extras != null)
            {
                // Forwards the launch extras, such as a push notification payload, so MainActivity
                // receives them.
                intent.PutExtras(Intent.Extras);
            }
            StartActivity(intent);
            Finish();
        }
    }
}
