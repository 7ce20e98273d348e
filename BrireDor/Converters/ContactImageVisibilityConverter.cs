/*
 * Decides whether a contact row shows its image. It returns false only for a non-null list item
 * whose Model is null, and true otherwise, including for a null value.
 */
using System;
using System.Globalization;
using BrireDor.Models;
using Xamarin.Forms;

namespace BrireDor.Converters
{
    public class ContactImageVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var item = value as ListViewItem<Contact>;
            if (value != null && item.Model == null)
                return false;

            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
