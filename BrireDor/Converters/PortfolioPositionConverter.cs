/*
 * One-way converter turning an overview item collection into the number 5 or 6; ConvertBack
 * returns null.
 */
using System;
using BrireDor.Models;
using System.Globalization;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Linq;

namespace BrireDor.Converters
{
	public class PortfolioPositionConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Counts items with a non-empty PortfolioImagePath: exactly 2 gives 5, while any other
			// count, a null value or another type gives 6.
			return (value as ObservableCollection<ListViewItem<OverviewItem>>)?.Where(IL => !string.IsNullOrEmpty(IL.PortfolioImagePath)).ToList().Count == 2 ? 5 : 6;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
