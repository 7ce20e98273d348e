/*
 * Builds, in code, the list cell for one message entry: a three-column grid holding a round
 * avatar, a title and subtitle stacked vertically, and a fixed navigation arrow image. The avatar
 * and both labels are bound by property name (ImageURL, Title, Subtitle) to whatever object
 * becomes the cell's binding context. Text styles and the subtitle color come from a lookup that
 * tries the page's own resources before the application-wide ones.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using BrireDor.Models;
using BrireDor.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using customEffects = BrireDor.Effects;

namespace BrireDor.Screens.Messages
{
    public partial class MessagesOverview : BasePage
    {
        #region TEMPLATE

        private ViewCell CreateMessageCell()
        {
            var grid = new Grid
            {
                Padding = new Thickness(16, 10, 15, 10),
                HeightRequest = 68,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The column widths are Auto, Star, Auto, so the avatar and the arrow take their
            // natural width and the text column gets whatever width remains between them.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var avatar = new CircleImage
            {
                Aspect = Aspect.AspectFill,
                WidthRequest = 45,
                HeightRequest = 45
            };
            avatar.SetBinding(Image.SourceProperty, "ImageURL");
            Grid.SetColumn(avatar, 0);
            grid.Children.Add(avatar);

            var textLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(16, 0, 20, 0)
            };
            // The text stack goes in the middle star column, so long titles are squeezed by the
            // avatar and the arrow rather than pushing them aside.
            Grid.SetColumn(textLayout, 1);

            var titleLabel = new Label
            {
                Style = (Style)FindStaticResource("ListTextEmphasisStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            textLayout.Children.Add(titleLabel);

            var subtitleLabel = new Label
            {
                Style = (Style)FindStaticResource("ListTextStyle"),
                TextColor = (Color)FindStaticResource("ColorText"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            subtitleLabel.SetBinding(Label.TextProperty, "Subtitle");
            textLayout.Children.Add(subtitleLabel);

            grid.Children.Add(textLayout);

            var navigationImage = new Image
            {
                Source = ImageSource.FromFile("Messages_navigation"),
                HeightRequest = 35,
                WidthRequest = 35,
                VerticalOptions = LayoutOptions.Center
            };
            // The arrow is a fixed file image with no binding, so it is the same on every row.
            Grid.SetColumn(navigationImage, 2);
            grid.Children.Add(navigationImage);

            return new ViewCell { View = grid };
        }

        private object FindStaticResource(string key)
        {
            // A key defined in the page's resources takes precedence over the same key defined for
            // the whole application.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
        #endregion

    }
}
