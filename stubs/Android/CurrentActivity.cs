// Stand-in for Plugin.CurrentActivity.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public static partial class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    public partial interface ICurrentActivity
    {
        Activity Activity { get; set; }
        void Init(Application application);
        void Init(Activity activity, Bundle bundle);
    }

    partial class CurrentActivityImplementation : ICurrentActivity
    {
        public Activity Activity { get; set; }

        /// <summary>
        /// Ignores the application; the real plugin registers lifecycle callbacks on it.
        /// </summary>
        public void Init(Application application) => Activity.Activated += activity => Activity = activity;

        public void Init(Activity activity, Bundle bundle) => Activity = activity;
    }
}
