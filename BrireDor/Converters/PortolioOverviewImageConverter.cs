/*
 * Chooses the icon image name for a portfolio overview item. Received feedback gets the white
 * feedback icon and received compliments an icon for their compliment kind. Every other case,
 * including a value of another type, gets an empty string.
 */
using System;
using System.Globalization;
using BrireDor.Models;
using Xamarin.Forms;

namespace BrireDor.Converters
{
    public class PortolioOverviewImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var item = value as ListViewItem<OverviewItem>;

            if (item != null) {
                if (item.OverviewType == OverviewType.FeedbackReceived)
                {
                    return "Feedback_whiteicon";
                }

                if (item.OverviewType == OverviewType.ComplimentReceived)
                {
                    // For received compliments the Model must be a Compliment, and unknown
                    // compliment kinds break out to the empty result. Unlike
                    // OverviewImageConverter, this handles received feedback rather than feedback
                    // requests.
                    var model = item.Model as Compliment;
                    switch (model.Type)
                    {
                        case ComplimentType.ThumbsUp:
                            return "Compliment_thumbsup_white";
                        case ComplimentType.Flowers:
                            return "Compliment_flowers_white";
                        case ComplimentType.Champagne:
                            return "Compliment_champagne_white";
                        default:
                            break;
                    }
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
