/*
 * Android implementation of IVersionNumberProvider, registered with the Xamarin.Forms
 * DependencyService. It reads the app's version name and version code from the app's own package
 * info.
 */
using Android.Content.PM;

using BrireDor.Services.DependencyServices;

using Xamarin.Forms;

[assembly: Dependency(typeof(BrireDor.Droid.Services.DataProviders.VersionNumberProvider))]
namespace BrireDor.Droid.Services.DataProviders
{
    public class VersionNumberProvider : IVersionNumberProvider
    {
        #region Public Methods

        public string GetAppVersion()
        {
            try
            {
                // If the package lookup fails, a fixed text is returned instead of an exception
                // being thrown.
                return GetPackageInfo().VersionName;
            }
            catch (PackageManager.NameNotFoundException)
            {
                return "no build number available";
            }
        }

        public string GetAppBuild()
        {
            try
            {
                return GetPackageInfo().VersionCode.ToString();
            }
            catch(PackageManager.NameNotFoundException)
            {
                return "no version available";
            }
		}
        #endregion

        #region Private Methods
        PackageInfo GetPackageInfo()
        {
            // Looks up the running app's own package, passing no extra flags.
            return Forms.Context.PackageManager.GetPackageInfo(Forms.Context.PackageName, 0);
        }
        #endregion
    }
}
