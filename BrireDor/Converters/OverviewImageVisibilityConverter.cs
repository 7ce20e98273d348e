/*
 * Returns true only when the value is non-null and its ToString text is non-empty. An empty image
 * name or a missing value therefore yields false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrireDor.Converters
{
    public class OverviewImageVisibilityConverter : IValueConverter
    {

        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || string.IsNullOrEmpty(value.ToString())) {
                return false;
            }
            return true;
        }

        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
