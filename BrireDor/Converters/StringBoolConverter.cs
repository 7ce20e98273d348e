/*
 * One-way converter reporting whether a value's text is non-empty: null or "" give false, while 0
 * gives true as "0"; ConvertBack returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrireDor.Converters
{
	public class StringBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            return value != null && !string.IsNullOrEmpty(value.ToString());
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
