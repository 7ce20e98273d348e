/*
 * Maps a bool selection flag to a radio-style image name: true gives the ticked image and false
 * the plain one. ConvertBack always returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrireDor.Converters
{
    public class CheckboxSelectConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast needs a bool value.
            var isSelect = (bool)value;
            if (isSelect)
            {
                return "radio_tick";
            }

            return "Radio";            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }        
    }
}
