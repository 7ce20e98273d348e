/*
 * Reports from an OverviewType whether an overview entry can be tapped.
 */
using System;
using System.Globalization;
using BrireDor.Models;
using Xamarin.Forms;

namespace BrireDor.Converters
{
    public class FeedbackItemClickableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The exact type check sends any value that is not an OverviewType, including a boxed
            // int, to true.
            if (value.GetType() == typeof(OverviewType))
            {
                var imageType = (OverviewType)value;
                // Given compliments, given feedback and feedback requests are not clickable, and
                // every other type is.
                if (imageType == OverviewType.ComplimentGiven || imageType == OverviewType.FeedbackGiven || imageType == OverviewType.FeedbackRequested)
                {
                    return false;
                }
                return true;
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
