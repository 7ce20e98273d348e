/*
 * Android side of IStatusBar, registered with the DependencyService. Each method casts
 * Forms.Context to the current Activity and changes that activity's window flags. On versions
 * before Lollipop, all three methods do nothing.
 */
using BrireDor.Services.DependencyServices;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using Android.Views;
using Android.App;


[assembly: Dependency(typeof(BrireDor.Droid.Services.StatusBar))]
namespace BrireDor.Droid.Services
{
    /// <summary>
    /// Set StatusBar Background color
    /// </summary>
    public class StatusBar : IStatusBar
    {
        #region Public Methods
        /// <summary>
        /// Setting Status Bar Background color
        /// </summary>
        /// <param name="color">Color</param>
        public void SetStatusBar(Color color)
        {
            Activity activity = (Activity)Forms.Context;
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                // The window must draw system bar backgrounds for the color set by
                // SetStatusBarColor to show.
                activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                activity.Window.SetStatusBarColor(color.ToAndroid());
            }
        }

        public void HideStatusBar()
        {
            Activity activity = (Activity)Forms.Context;
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                // Clearing this flag stops the window from painting the status bar color.
                activity.Window.ClearFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            }
        }

        public void SetTransperentStatusBar()
        {
            Activity activity = (Activity)Forms.Context;
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                // LayoutNoLimits lets the window extend beyond the screen bounds, so content can
                // draw behind the status bar.
                activity.Window.AddFlags(WindowManagerFlags.LayoutNoLimits);
            }
        }
        #endregion
    }
}
