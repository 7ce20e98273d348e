using System.IO;
using Android.Content;
using Android.Graphics;
using BrireDor.Droid.Services;
using BrireDor.Services.DependencyServices;
using Plugin.CurrentActivity;
using Xamarin.Auth;
using Xamarin.Forms;

[assembly: Dependency(typeof(LinkedInPlatformService))]
namespace BrireDor.Droid.Services
{
    public class LinkedInPlatformService : ILinkedInPlatformService
    {
        // A screenshot of the current screen, as PNG.
        public byte[] GetMemoryStream()
        {
            var metrics = CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics;
            var bitmap = Bitmap.CreateBitmap(metrics.WidthPixels, metrics.HeightPixels, Bitmap.Config.Argb8888);
            CrossCurrentActivity.Current.Activity.Window.DecorView.Draw(new Canvas(bitmap));
            using (var stream = new MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
                return stream.ToArray();
            }
        }

        public void ShowLinkedInUI(OAuth2Authenticator auth)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            activity.StartActivity(auth.GetUI(activity));
        }

        // The authenticator's activity finishes itself when the sign-in completes.
        public void DismissUI()
        {
        }

        public void OpenExternalApp(string shareId)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.linkedin.com/feed/update/" + shareId));
            intent.AddFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);
        }
    }
}
