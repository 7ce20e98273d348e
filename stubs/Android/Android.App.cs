// Stand-in for Mono.Android's Android.App namespace: activities, services, the application, notifications, attributes.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public partial class Application : Context
    {
        static Context context;

        public Application()
        {
            if (context == null || context.GetType() == typeof(Application))
                context = this;
        }

        public static Context Context => context ?? (context = new Application());

        public virtual void OnCreate() { }
    }

    public partial class Activity : Context
    {
        public Intent Intent { get; set; } = new Intent();
        Android.Views.Window window;

        public Android.Views.Window Window => window ?? (window = new Android.Views.Window(this));
        public Application Application => Application.Context as Application;
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }

        // Stand-in for the lifecycle callbacks an application registers: told when an activity is created or resumed.
        internal static event Action<Activity> Activated;

        // Stand-ins: the device stand-in drives the activity lifecycle through these.
        public void PerformCreate(Bundle savedInstanceState)
        {
            Activated?.Invoke(this);
            OnCreate(savedInstanceState);
        }

        public void PerformResume()
        {
            Activated?.Invoke(this);
            OnResume();
        }

        public void PerformPause() => OnPause();

        /// <summary>
        /// This stub only sets IsFinishing, whereas Android also closes the activity and runs its
        /// pause and destroy callbacks.
        /// </summary>
        public virtual void Finish() => IsFinishing = true;
    }

    public abstract partial class Service : Context
    {
    }

    public partial class ActivityManager : Java.Lang.Object
    {
    }

    public enum NotificationImportance
    {
        Low = 2,
        Default = 3,
        High = 4,
    }

    public partial class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { }
    }

    public partial class Notification : Java.Lang.Object
    {
        // Stand-in: what the device stand-in shows and taps.
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
        public bool AutoCancel { get; internal set; }

        public partial class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();

            public Builder(Context context) { }

            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            /// <summary>
            /// This stub ignores the icons and the channel id; Android stores them on the built
            /// notification.
            /// </summary>
            public Builder SetLargeIcon(Android.Graphics.Bitmap icon) => this;
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetChannelId(string channelId) => this;
            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }
            public Notification Build() => notification;
        }
    }

    public partial class StatusBarNotification : Java.Lang.Object
    {
        internal StatusBarNotification(int id, Notification notification)
        {
            Id = id;
            Notification = notification;
        }

        public int Id { get; }
        public Notification Notification { get; }
    }

    public partial class NotificationManager : Java.Lang.Object
    {
        readonly List<StatusBarNotification> posted = new List<StatusBarNotification>();

        /// <summary>
        /// Does nothing in this stub, whereas Android registers the channel so that notifications
        /// can be posted to it.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel) { }

        public void Notify(int id, Notification notification)
        {
            lock (posted)
            {
                posted.RemoveAll(n => n.Id == id);
                posted.Add(new StatusBarNotification(id, notification));
            }
        }

        public void Cancel(int id)
        {
            lock (posted)
                posted.RemoveAll(n => n.Id == id);
        }

        public StatusBarNotification[] GetActiveNotifications()
        {
            lock (posted)
                return posted.ToArray();
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        UpdateCurrent = 0x8000000,
    }

    public partial class PendingIntent : Java.Lang.Object
    {
        readonly Context context;

        PendingIntent(Context context, Intent intent)
        {
            this.context = context;
            Intent = intent;
        }

        static readonly Dictionary<(Type, string, int), PendingIntent> made = new Dictionary<(Type, string, int), PendingIntent>();

        // Stand-in: the intent it will start.
        public Intent Intent { get; private set; }

        // As on Android: the same activity (or action) and request code give the same pending intent, and UpdateCurrent
        // gives it the new intent's extras.
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (made)
            {
                // Unlike Android, the key leaves out the intent's data, type and categories, and
                // this stub ignores OneShot, so Send can start the same intent repeatedly.
                var key = (intent.ComponentType, intent.Action, requestCode);
                if (!made.TryGetValue(key, out var pending))
                    made[key] = pending = new PendingIntent(context, intent);
                else if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                    pending.Intent = intent;
                return pending;
            }
        }

        public void Send() => context.StartActivity(Intent);
    }

    public partial class TaskStackBuilder : Java.Lang.Object
    {
        public static TaskStackBuilder Create(Context context) => new TaskStackBuilder();

        /// <summary>
        /// This stub ignores the intent and returns the same builder; Android adds the intent and
        /// its parent activities to the stack.
        /// </summary>
        public TaskStackBuilder AddNextIntentWithParentStack(Intent nextIntent) => this;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed partial class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { }

        public string[] Categories { get; set; }
    }
}
