/*
 * Cuts a bound string down to its first three characters for display. Null, non-string and empty
 * values become an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrireDor.Converters
{
    public class MaxLengthTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var inputText = value as string;

            if (!string.IsNullOrEmpty(inputText))
                return inputText.Length > 3 ? inputText.Substring(0,3) : inputText;                        

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
