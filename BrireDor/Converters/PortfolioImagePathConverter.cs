/*
 * Resolves the image for the portfolio preview slot whose index is the converter parameter. Real
 * portfolio image paths fill the slots first, in collection order. When there are none, slot 0
 * gets a placeholder chosen by the kinds of received items, and other slots stay empty.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Globalization;
using BrireDor.Models;
using Xamarin.Forms;

namespace BrireDor.Converters
{
    public class PortfolioImagePathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var items = value as ObservableCollection<ListViewItem<OverviewItem>>;
            if (items != null && int.TryParse(parameter.ToString(),out int index))
            {
                var result = items.Where(IL => !string.IsNullOrEmpty(IL.PortfolioImagePath))?.ToList();

                var complimentReceived = items.Where(IL => IL.OverviewType == OverviewType.ComplimentReceived)?.ToList();
                var feedbackReceived = items.Where(IL => IL.OverviewType == OverviewType.FeedbackReceived)?.ToList();
                // Once any image path exists, placeholders are never used. Example: with two
                // images, index 2 gives "".
                if (result?.Count >0)
                {
                    
                    if (result.Count > index)
                    {
                        return result[index].PortfolioImagePath;                    
                    }
                    return "";
                }

                // No received compliments selects the feedback-only placeholder, and because this
                // is checked first, a list with neither kind also gets it. Otherwise no received
                // feedback selects the compliments-only placeholder, and having both selects the
                // combined one.
                if (complimentReceived == null || complimentReceived.Count <= 0)
                {
                    if (index == 0)
                    {
                        return "Portfolio_Feedback_Only";
                    }
                }

                if (feedbackReceived == null || feedbackReceived.Count <= 0)
                {
                    if (index == 0)
                    {
                        return "Portfolio_Compliments_Only";
                    }
                }
              
                if (index == 0)
                {
                    return "Portfolio_Both_ComplimentsandFeedback";
                }
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
