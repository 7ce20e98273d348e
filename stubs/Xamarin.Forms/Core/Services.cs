// Stand-in for Xamarin.Forms Device, DependencyService, MessagingCenter and ViewExtensions (animations end at once).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public static partial class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";

        /// <summary>
        /// This is fixed to Android here, while the library reports the platform the app runs on.
        /// </summary>
        public static string RuntimePlatform => Android;

        /// <summary>
        /// The action runs at once on the calling thread, while the library queues it to the UI
        /// thread.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => action();

        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            // The callback runs on a thread-pool timer thread here, while the library calls it on
            // the UI thread.
            timer = new Timer(_ =>
            {
                if (!callback()) timer.Dispose();
                else timer.Change(interval, Timeout.InfiniteTimeSpan);
            });
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public partial class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType) { Implementor = implementorType; }
        internal Type Implementor { get; }
    }

    public static partial class DependencyService
    {
        static readonly object Lock = new object();
        static readonly Dictionary<Type, Type> Registered = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();

        public static T Get<T>() where T : class
        {
            lock (Lock)
            {
                var impl = Find(typeof(T));
                if (impl == null) return null;
                if (!Instances.TryGetValue(impl, out var instance))
                    Instances[impl] = instance = Activator.CreateInstance(impl, true);
                return (T)instance;
            }
        }

        static Type Find(Type service)
        {
            if (Registered.TryGetValue(service, out var t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                foreach (var attr in asm.GetCustomAttributes<DependencyAttribute>())
                    if (service.IsAssignableFrom(attr.Implementor))
                        return Registered[service] = attr.Implementor;
            }
            return null;
        }
    }

    public static partial class MessagingCenter
    {
        sealed class Subscription
        {
            /// <summary>
            /// Subscribers are held by strong reference here, while the library holds them weakly.
            /// </summary>
            internal object Subscriber;
            internal Action<object, object> Callback;
        }

        static readonly Dictionary<(string, Type, Type), List<Subscription>> Subscriptions = new Dictionary<(string, Type, Type), List<Subscription>>();

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
            => InnerSend(message, typeof(TSender), typeof(TArgs), sender, args);

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
            => InnerSubscribe(subscriber, message, typeof(TSender), typeof(TArgs), (s, a) =>
            {
                if (source == null || ReferenceEquals(s, source)) callback((TSender)s, (TArgs)a);
            });

        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
            => InnerUnsubscribe(message, typeof(TSender), typeof(TArgs), subscriber);

        static void InnerSend(string message, Type senderType, Type argType, object sender, object args)
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            List<Subscription> subs;
            lock (Subscriptions)
            {
                if (!Subscriptions.TryGetValue((message, senderType, argType), out var list)) return;
                subs = list.ToList();
            }
            foreach (var s in subs)
            {
                lock (Subscriptions)
                    if (!Subscriptions.TryGetValue((message, senderType, argType), out var list) || !list.Contains(s)) continue;
                s.Callback(sender, args);
            }
        }

        static void InnerSubscribe(object subscriber, string message, Type senderType, Type argType, Action<object, object> callback)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            if (message == null) throw new ArgumentNullException(nameof(message));
            lock (Subscriptions)
            {
                var key = (message, senderType, argType);
                if (!Subscriptions.TryGetValue(key, out var list)) Subscriptions[key] = list = new List<Subscription>();
                list.Add(new Subscription { Subscriber = subscriber, Callback = callback });
            }
        }

        static void InnerUnsubscribe(string message, Type senderType, Type argType, object subscriber)
        {
            lock (Subscriptions)
            {
                var key = (message, senderType, argType);
                if (!Subscriptions.TryGetValue(key, out var list)) return;
                list.RemoveAll(s => ReferenceEquals(s.Subscriber, subscriber));
                if (list.Count == 0) Subscriptions.Remove(key);
            }
        }
    }

    public static partial class ViewExtensions
    {
        /// <summary>
        /// Each of these sets the end value at once and ignores length and easing. A result of true
        /// means "canceled" in the library, which gives false when an animation runs to its end.
        /// </summary>
        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
        {
            view.Opacity = opacity;
            return Task.FromResult(true);
        }

        public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null)
        {
            view.Scale = scale;
            return Task.FromResult(true);
        }

        public static Task<bool> RotateTo(this VisualElement view, double rotation, uint length = 250, Easing easing = null)
        {
            view.Rotation = rotation;
            return Task.FromResult(true);
        }

        public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null)
        {
            view.TranslationX = x;
            view.TranslationY = y;
            return Task.FromResult(true);
        }
    }
}
