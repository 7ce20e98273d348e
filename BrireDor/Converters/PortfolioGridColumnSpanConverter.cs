/*
 * Returns the grid column span for the portfolio image slot whose index comes in the converter
 * parameter. The span depends on how many overview items have a portfolio image path.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Globalization;
using BrireDor.Models;
using Xamarin.Forms;

namespace BrireDor.Converters
{
    public class PortfolioGridColumnSpanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var items = (value as ObservableCollection<ListViewItem<OverviewItem>>)?.Where(IL => !string.IsNullOrEmpty(IL.PortfolioImagePath))?.ToList();            
            // A non-numeric parameter skips the layout rules and yields a span of 10.
            if (int.TryParse(parameter.ToString(), out int index))
            {
                if (items == null || items.Count <= 1)
                {
                    // With zero or one image, or a value that is not the expected collection, slot
                    // 0 spans all 10 columns and other slots span 1. Two images give 5 and 5.
                    // Three or more give slot 0 six columns and every other slot four.
                    return index == 0 ? 10 : 1;
                }
                else if (items.Count == 2)
                {
                    return index == 0 ? 5 : 5;
                }
                else if (items.Count >= 3)
                {
                    return index == 0 ? 6 : 4;
                }
            }

            return 10;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
