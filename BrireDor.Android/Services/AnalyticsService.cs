/*
 * Reports screen views to Firebase Analytics behind the shared Forms analytics interface. The
 * constructor stores a context in a static field that all instances share. TrackScreenView gets
 * the analytics instance from that context and names the screen against the current Forms
 * activity.
 */
using Android.Content;
using Firebase.Analytics;
using Xamarin.Forms;
using BrireDor.Droid.Services;
using BrireDor.Services.DependencyServices;

[assembly: Dependency(typeof(AnalyticsService))]
namespace BrireDor.Droid.Services
{
    public class AnalyticsService : IAnalyticsService
    {
        static Context Context;

		public AnalyticsService(Context context)
		{
			Context = context;
		}
        public void TrackScreenView(string screenName)
        {
            var analytics = FirebaseAnalytics.GetInstance(Context);
            var activity = Forms.Context as Android.App.Activity;
            analytics.SetCurrentScreen(activity, screenName, null);
        }
    }
}
