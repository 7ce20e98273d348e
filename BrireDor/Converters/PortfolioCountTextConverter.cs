/*
 * Counts the overview items that have a non-empty portfolio image path. It returns how many exceed
 * three as "+n" text.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Globalization;
using BrireDor.Models;
using Xamarin.Forms;

namespace BrireDor.Converters
{
    public class PortfolioCountTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var items = (value as ObservableCollection<ListViewItem<OverviewItem>>)?.Where(IL => !string.IsNullOrEmpty(IL.PortfolioImagePath))?.ToList();
            // Example: five items with image paths give "+2". Three or fewer, or a value of
            // another collection type, give an empty string.
            if (items != null && items.Count > 3)
            {
                return string.Format("+{0}",items.Count-3);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
