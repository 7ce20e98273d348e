/*
 * Listens for Firebase instance-id refresh events and sends the current push token to
 * PushNotificationTokenService, so the app's stored token stays current.
 */
using Android.App;

using Firebase.Iid;

using BrireDor.Services.DataProviders;

namespace BrireDor.Droid.Helpers
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" }, Categories = new[] { "android.intent.category.DEFAULT" })]
    public class FirebaseIDService : FirebaseInstanceIdService
    {
        public override void OnTokenRefresh()
        {
            var token = FirebaseInstanceId.Instance.Token;

            new PushNotificationTokenService().UpdatePushNotificationToken(token);
        }
    }
}
