/*
 * Gives the exact inverse of ContactImageVisibilityConverter for the same value. It returns true
 * only for a non-null item with a null Model, so the two bound images never show together.
 */
using System;
using System.Globalization;
using BrireDor.Models;
using Xamarin.Forms;

namespace BrireDor.Converters
{
    public class GroupImageVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var item = value as ListViewItem<Contact>;
            if (value != null && item.Model == null)
                return true;

            return false;          
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
