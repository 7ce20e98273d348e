using System.Globalization;
using System.Threading;
using BrireDor.Droid.Services;
using BrireDor.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(Localize))]
namespace BrireDor.Droid.Services
{
    public class Localize : ILocalize
    {
        /// <summary>
        /// Captured when the instance is created, before SetAppCulture changes anything, so it
        /// keeps the device's own culture.
        /// </summary>
        readonly CultureInfo deviceCulture = CultureInfo.CurrentUICulture;

        public void SetAppCulture(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            // The default properties cover threads started later; the two above cover the current
            // thread.
            CultureInfo.DefaultThreadCurrentCulture = ci;
            CultureInfo.DefaultThreadCurrentUICulture = ci;
        }

        public CultureInfo GetDeviceCultureInfo()
        {
            return deviceCulture;
        }
    }
}
