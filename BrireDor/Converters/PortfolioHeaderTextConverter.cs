/*
 * Produces the portfolio header title from a Feedback. Ad hoc feedback gives its Subject, other
 * feedback gives its questionnaire's Name, and a value that is not a Feedback gives an empty
 * string.
 */
using System;
using System.Globalization;
using BrireDor.Models;
using Xamarin.Forms;

namespace BrireDor.Converters
{
    public class PortfolioHeaderTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var feedback = value as Feedback;
            if (feedback != null) {
                if (feedback.IsAdHoc) {
                    return feedback.Subject;
                }

                // Non-ad-hoc feedback needs a non-null Questionnaire here.
                return feedback.Questionnaire.Name;
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
