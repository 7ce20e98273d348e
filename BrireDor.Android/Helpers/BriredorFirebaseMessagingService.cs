/*
 * Turns each incoming push data message into a system notification. Known keys are copied from the
 * message data into a NotificationMessage. That object is serialized to JSON and placed on an
 * intent for SplashActivity along with an isFromNotification flag, so tapping the notification
 * hands the payload to the app at launch. On Android 8 and later, the notification is built with
 * Notification.Builder and a channel; on older versions, the support NotificationCompat builder is
 * used.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;

using Firebase.Analytics;
using Firebase.Messaging;

using Newtonsoft.Json;

using System;

using BrireDor.Models.Temp;

using static Android.App.ActivityManager;

using Application = Android.App.Application;

namespace BrireDor.Droid.Helpers
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" }, Categories = new[] { "android.intent.category.DEFAULT" })]
    public class BriredorFirebaseMessagingService : FirebaseMessagingService
    {
        public override void OnMessageReceived(RemoteMessage message)
        {
            NotificationManager notificationManager = (NotificationManager)GetSystemService(NotificationService);

            Notification notification = null;

            NotificationMessage notificationMsg = new NotificationMessage();

            // Every key is optional. A missing key leaves that field at its default, so the
            // notification may lack a title or text.
            if (message.Data.TryGetValue("id", out string UniqueID))
            {
                notificationMsg.UniqueID = UniqueID;
            }

            if (message.Data.TryGetValue("title", out string Title))
            {
                notificationMsg.Title = Title;
            }
            if (message.Data.TryGetValue("body", out string Message))
            {
                notificationMsg.Message = Message;
            }
            if (message.Data.TryGetValue("type", out string NotificationType))
            {
                notificationMsg.NotificationTypeString = NotificationType;
            }
            if (message.Data.TryGetValue("host", out string Host))
            {
                notificationMsg.Host = Host;
            }

            Intent intent = new Intent(this, typeof(SplashActivity));

            TaskStackBuilder stackBuilder = TaskStackBuilder.Create(this);
            stackBuilder.AddNextIntentWithParentStack(intent);

            intent.PutExtra("isFromNotification", true);
            intent.PutExtra("data", JsonConvert.SerializeObject(notificationMsg));
            // A random request code keeps each pending intent distinct. UpdateCurrent then does
            // not overwrite the extras of an earlier notification that is still showing.
            PendingIntent pendingIntent = PendingIntent.GetActivity(this, new Random().Next(), intent, PendingIntentFlags.UpdateCurrent);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var notificationChannel = new NotificationChannel("general_id", "General", NotificationImportance.Default);

                // Android 8 and later require a channel. Creating it again with the same id on
                // every message keeps the existing channel.
                notificationManager.CreateNotificationChannel(notificationChannel);

                notification = new Notification.Builder(this)
             .SetContentTitle(notificationMsg.Title)
             .SetContentText(notificationMsg.Message)
             .SetLargeIcon(BitmapFactory.DecodeResource(Application.Context.Resources, Resource.Drawable.BriredorLogo))
             .SetSmallIcon(Resource.Drawable.notificationLogo)
             .SetContentIntent(pendingIntent)
             .SetChannelId("general_id")
             .SetAutoCancel(true)
             .Build();
            }
            else
            {
                notification = new Android.Support.V4.App.NotificationCompat.Builder(this)
            .SetContentTitle(notificationMsg.Title)
            .SetContentText(notificationMsg.Message)
            .SetLargeIcon(BitmapFactory.DecodeResource(Application.Context.Resources, Resource.Drawable.BriredorLogo))
            .SetSmallIcon(Resource.Drawable.notificationLogo)
            .SetContentIntent(pendingIntent)
            .SetAutoCancel(true)
            .Build();
            }
            var random = new Random();
            // A random id means a new notification usually appears beside earlier ones instead of
            // replacing them.
            notificationManager.Notify(random.Next(), notification);
        }
    }
}
