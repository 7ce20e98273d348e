/*
 * Decides from an OverviewType whether the portfolio header label is visible.
 */
using System;
using System.Globalization;
using BrireDor.Models;
using Xamarin.Forms;

namespace BrireDor.Converters
{
    public class PortfolioHeaderLabelVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast needs an OverviewType value.
            var imageType = (OverviewType)value;
            switch (imageType)
            {
                // Received compliments and received feedback hide the label. Given compliments,
                // given feedback, requests, ad hoc received items and any unlisted value show it.
                case OverviewType.ComplimentReceived:
                case OverviewType.FeedbackReceived:
                    return false;
                case OverviewType.ComplimentGiven:
                case OverviewType.FeedbackGiven:
                case OverviewType.FeedbackRequested:
                case OverviewType.AdHocReceived:
                default:
                    return true;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
