using System.IO;
using Android.Content;
using BrireDor.Droid.Services;
using BrireDor.Helpers;
using BrireDor.Services.DependencyServices;
using Plugin.CurrentActivity;
using Xamarin.Auth;
using Xamarin.Forms;

[assembly: Dependency(typeof(LinkedInPlatformService))]
namespace BrireDor.Droid.Services
{
    public class LinkedInPlatformService : ILinkedInPlatformService
    {
        // The picture of the compliment's type (GlobalConstants.ComplimentImage), as the drawable's bytes.
        public byte[] GetMemoryStream()
        {
            // Resolves the drawable id by reflection, so GlobalConstants.ComplimentImage must
            // equal a field name in Resource.Drawable, such as "ThumbsUp". Any other name makes
            // GetField return null.
            var id = (int)typeof(Resource.Drawable).GetField(GlobalConstants.ComplimentImage).GetValue(null);
            using (var image = CrossCurrentActivity.Current.Activity.Resources.OpenRawResource(id))
            using (var stream = new MemoryStream())
            {
                image.CopyTo(stream);
                return stream.ToArray();
            }
        }

        public void ShowLinkedInUI(OAuth2Authenticator auth)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            // The authenticator supplies its own activity for the sign-in page.
            activity.StartActivity(auth.GetUI(activity));
        }

        // The authenticator's activity finishes itself when the sign-in completes.
        public void DismissUI()
        {
        }

        public void OpenExternalApp(string shareId)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.linkedin.com/feed/update/" + shareId));
            // NewTask is required because the intent is started from the application context, not
            // from an activity.
            intent.AddFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);
        }
    }
}
