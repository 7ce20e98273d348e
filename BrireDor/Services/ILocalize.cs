/*
 * Contract to read the device culture and set the app culture.
 */
using System.Globalization;

namespace BrireDor.Services
{
    public interface ILocalize
    {
        void SetAppCulture(CultureInfo ci);

        CultureInfo GetDeviceCultureInfo();
    }
}
