/*
 * Builds one row for a contact list item. A 45 by 45 circular image sits in an auto-sized first
 * column. A stack holding the title and a tail-truncated subtitle sits in a star column that takes
 * the remaining width.
 */
using BrireDor.Models;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace BrireDor.UI
{
    public class ListViewItemGrid : Grid
    {
        /// <summary>
        /// The caller supplies the row height. The title style and subtitle color are read from
        /// application resources by key, so a missing key throws during construction.
        /// </summary>
        public ListViewItemGrid(ListViewItem<Contact> item, int height)
        {
            HeightRequest = height;
            Padding = new Thickness(16, 8, 21, 8);
            ColumnSpacing = 0;
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Children.Add(new CircleImage { Source = item.ImageURL, HeightRequest = 45, WidthRequest = 45, Aspect = Aspect.AspectFit }, 0, 0);

            var texts = new StackLayout { Spacing = 0, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(14, 0, 0, 0) };
            texts.Children.Add(new Label { Text = item.Title, Style = (Style)Application.Current.Resources["LabelTextEmphasisStyle"] });
            texts.Children.Add(new Label { Text = item.Subtitle, FontSize = 13, TextColor = (Color)Application.Current.Resources["ScoreLabelColor"], LineBreakMode = LineBreakMode.TailTruncation });
            Children.Add(texts, 1, 0);
        }
    }
}
