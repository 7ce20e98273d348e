/*
 * Picks a background color for an overview image from its OverviewType, reading shared colors from
 * the application resource dictionary.
 */
using System;
using System.Globalization;
using BrireDor.Models;
using Xamarin.Forms;

namespace BrireDor.Converters
{
    public class OverviewImageBackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var imageType = (OverviewType)value;
            switch (imageType)
            {
                // Feedback requests use ColorPrimary and received compliments use
                // ComplimentDotColor. Given feedback and every unlisted type fall through to
                // transparent, so those images get no colored background.
                case OverviewType.FeedbackRequested:
                    return (Color)Application.Current.Resources["ColorPrimary"];
                case OverviewType.ComplimentReceived:
                    return (Color)Application.Current.Resources["ComplimentDotColor"];
                case OverviewType.FeedbackGiven:
                default:
                    return Color.Transparent;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
