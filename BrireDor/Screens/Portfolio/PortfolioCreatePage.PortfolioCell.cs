/*
 * Builds, in code, the list cell for portfolio entries: a remove action in the context menu and a
 * three-column row holding an icon or picture, a header and subtitle, and a trailing arrow. Nearly
 * every visual piece is bound to the cell's binding context, with converters, styles and colors
 * fetched through GetResource. The cell therefore shows data only once a list assigns an item to
 * it. The remove action's CommandParameter carries that item to Delete_Clicked.
 */
using Plugin.SpeechRecognition;
using System.Reactive.Concurrency;
using System.Timers;
using BrireDor.Converters;
using BrireDor.Effects;
using BrireDor.Helpers;
using BrireDor.Models;
using BrireDor.Translations;
using BrireDor.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.Portfolio
{
    public partial class PortfolioCreatePage : BasePage
    {
        /// <summary>
        /// Checks the page's own resource dictionary first and falls back to the application's
        /// dictionary, whose indexer throws if the key is in neither.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private ViewCell CreatePortfolioCell()
        {
            var viewCell = new ViewCell();

            // The translation extension is called directly with a null service provider, so the
            // label text is resolved once, when the cell is built.
            var deleteItem = new MenuItem
            {
                IsDestructive = true,
                Text = (string)new TranslateExtension { Text = "remove_label" }.ProvideValue(null)
            };
            deleteItem.Clicked += Delete_Clicked;
            // "." binds the whole item, so the click handler can tell which entry the menu was
            // opened on.
            deleteItem.SetBinding(MenuItem.CommandParameterProperty, ".");
            viewCell.ContextActions.Add(deleteItem);

            var grid = new Grid
            {
                Margin = new Thickness(10, 4, 10, 4),
                Padding = new Thickness(12, 19, 16, 19),
                BackgroundColor = (Color)GetResource("ColorBackground")
            };
            // Icon column and arrow column size to their content, and the text column takes all
            // remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var imageContainer = new Grid
            {
                HeightRequest = 35,
                WidthRequest = 35
            };
            Grid.SetColumn(imageContainer, 0);

            // A 25x25 circle centred in the 35x35 container. Its colour comes from OverviewType
            // through a converter, and the effect's Dimension matches the 25 size.
            var iconBackground = new Grid
            {
                HeightRequest = 25,
                WidthRequest = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            iconBackground.SetBinding(CircleBackgroundEffect.EffectColorProperty, "OverviewType",
                converter: (IValueConverter)GetResource("portfolioOverviewImageBackgroundConverter"));
            iconBackground.Effects.Add(new CircleBackgroundEffect { Dimension = 25 });

            var icon = new Image
            {
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(5)
            };
            // With "." as the path, the converter receives the whole item rather than a single
            // property.
            icon.SetBinding(Image.SourceProperty, ".",
                converter: (IValueConverter)GetResource("portolioOverviewImageConverter"));
            iconBackground.Children.Add(icon);
            imageContainer.Children.Add(iconBackground);

            // Shares the one grid cell of imageContainer and is added after the circle, so when
            // the converter makes it visible for a PortfolioImagePath, the picture draws over the
            // icon.
            var pictureContainer = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            pictureContainer.SetBinding(VisualElement.IsVisibleProperty, "PortfolioImagePath",
                converter: (IValueConverter)GetResource("overviewImageVisibilityConverter"));

            // CornerRadius together with IsClippedToBounds rounds the picture's corners, and zero
            // padding lets the picture fill the 35x35 frame.
            var pictureFrame = new Frame
            {
                HeightRequest = 35,
                WidthRequest = 35,
                CornerRadius = 10,
                HasShadow = false,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            var picture = new Image
            {
                Aspect = Aspect.AspectFill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            picture.SetBinding(Image.SourceProperty, "PortfolioImagePath");
            pictureFrame.Content = picture;
            pictureContainer.Children.Add(pictureFrame);

            // A 14x14 icon added after the frame, so it renders centred on top of the picture,
            // using the same item-to-image converter as the circle icon.
            var pictureIcon = new Image
            {
                HeightRequest = 14,
                WidthRequest = 14,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            pictureIcon.SetBinding(Image.SourceProperty, ".",
                converter: (IValueConverter)GetResource("portolioOverviewImageConverter"));
            pictureContainer.Children.Add(pictureIcon);

            imageContainer.Children.Add(pictureContainer);
            grid.Children.Add(imageContainer);

            var textStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(12, 0, 0, 0)
            };
            Grid.SetColumn(textStack, 1);

            var headerLabel = new Label
            {
                StyleId = "HeaderLabel",
                Style = (Style)GetResource("LabelTextEmphasisStyle"),
                FontSize = 12,
                TextColor = (Color)GetResource("ColorSuggestion")
            };
            // Visibility follows OverviewType while the text comes from Model, so the two bindings
            // can change independently.
            headerLabel.SetBinding(VisualElement.IsVisibleProperty, "OverviewType",
                converter: (IValueConverter)GetResource("portfolioHeaderLabelVisibility"));
            headerLabel.SetBinding(Label.TextProperty, "Model",
                converter: (IValueConverter)GetResource("portfolioHeaderTextConverter"));
            textStack.Children.Add(headerLabel);

            var descriptionLabel = new Label
            {
                StyleId = "DescriptionLabel",
                Style = (Style)GetResource("LabelTextEmphasisStyle")
            };
            descriptionLabel.SetBinding(Label.TextProperty, "Subtitle");
            // Long subtitles are cut off after two lines, keeping row heights bounded.
            descriptionLabel.Effects.Add(new MaxLinesEffect { MaxLines = 2 });
            textStack.Children.Add(descriptionLabel);

            grid.Children.Add(textStack);

            // The arrow image is fixed and not bound, so every row shows the same arrow.
            var arrow = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                Source = "arrow_right_small"
            };
            Grid.SetColumn(arrow, 2);
            grid.Children.Add(arrow);

            // Each call builds a fresh tree of views, so rows never share controls.
            viewCell.View = grid;
            return viewCell;
        }
    }
}
