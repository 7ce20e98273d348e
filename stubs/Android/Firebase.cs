// Stand-in for Xamarin.Firebase.Messaging, Xamarin.Firebase.Iid and Xamarin.Firebase.Analytics.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Firebase.Messaging
{
    public partial class RemoteMessage : Java.Lang.Object
    {
        // Stand-in: the device stand-in builds a push message from its data.
        public RemoteMessage(IDictionary<string, string> data) { Data = data; }

        public IDictionary<string, string> Data { get; }
    }

    public partial class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }
    }
}

namespace Firebase.Iid
{
    public partial class FirebaseInstanceId : Java.Lang.Object
    {
        static FirebaseInstanceId instance;

        public static FirebaseInstanceId Instance => instance ?? (instance = new FirebaseInstanceId());

        // A registration token made once per device install, kept in the app's files folder like the real one.
        public string Token
        {
            get
            {
                var path = System.IO.Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "firebase-token");
                if (!System.IO.File.Exists(path))
                    System.IO.File.WriteAllText(path, Guid.NewGuid().ToString("N") + ":APA91b" + Guid.NewGuid().ToString("N"));
                return System.IO.File.ReadAllText(path);
            }
        }
    }

    public partial class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh() { }
    }
}

namespace Firebase.Analytics
{
    public sealed partial class FirebaseAnalytics : Java.Lang.Object
    {
        /// <summary>
        /// A new instance on each call; the real library returns one shared instance.
        /// </summary>
        public static FirebaseAnalytics GetInstance(Context context) => new FirebaseAnalytics();

        /// <summary>
        /// Only prints the name to standard error; the real library records a screen view in
        /// Analytics.
        /// </summary>
        public void SetCurrentScreen(Activity activity, string screenName, string screenClassOverride) =>
            Console.Error.WriteLine($"[FirebaseAnalytics] screen: {screenName}");
    }
}
