/*
 * Builds one list row that shows a bound Organisation title with its Host beneath, both
 * left-aligned, and a forward-arrow image at the right. The row is a rounded, one-pixel-bordered
 * card wrapping a two-by-two grid. Colors and the title style come from application-wide resources
 * when the row is created, not when it is displayed.
 */
using System.Linq;
using BrireDor.Effects;
using BrireDor.Helpers;
using BrireDor.UI;
using Xamarin.Forms;
using Xamarin.Forms.Markup;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.Profile
{
    public partial class LoginEmailPage : BasePage
    {
        /// <summary>
        /// Each call returns a new ViewCell with its own controls, so rows share no view instances.
        /// The two bindings resolve against whatever BindingContext the cell is given.
        /// </summary>
        private object LoadEnvironmentItemTemplate()
        {
            // The frame's padding is zero, so the grid's 18 by 17 padding is the card's only
            // inset. The Star column takes all width left after the Auto column has sized itself
            // to the arrow, and both Auto rows make the card's height follow its text.
            return new ViewCell
            {
                View = new CustomRoundCornerFrame
                {
                    Margin = new Thickness(20, 0, 20, 8),
                    StrokeColor = (Color)Application.Current.Resources["ColorBackgroundSecondary"],
                    BackgroundColor = (Color)Application.Current.Resources["ColorBackground"],
                    StrokeWidth = 1,
                    CornerRadius = 5.0f,
                    Corners = CornersFor.All,
                    Padding = new Thickness(0),
                    HasShadow = false,
                    Content = new Grid
                    {
                        Padding = new Thickness(18, 17),
                        RowSpacing = 0,
                        ColumnSpacing =0,
                        RowDefinitions =
                        {
                            new RowDefinition {Height = GridLength.Auto },
                            new RowDefinition {Height = GridLength.Auto }
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = GridLength.Star },
                            new ColumnDefinition { Width = GridLength.Auto }
                        },
                        Children =
                        {
                            new Label {
                                // The resource indexer throws if a key is missing, and each cast
                                // throws if the stored value has another type. Either failure
                                // surfaces when the row is built.
                                Style = (Style)Application.Current.Resources["LabelTitleStyle"],
                                Margin = new Thickness(0),
                                HorizontalOptions = LayoutOptions.Start,
                            }.Bind(Label.TextProperty, "Organisation").Column(0).Row(0),
                            new Label {
                                TextColor = (Color)Application.Current.Resources["BoxBorderColor"],
                                FontSize = 12,
                                HorizontalOptions = LayoutOptions.Start,
                                Margin = new Thickness(5,0,0,0),
                            }.Bind(Label.TextProperty, "Host").Column(0).Row(1),
                            new Image
                            {
                                Source = "arrow_forward",
                                VerticalOptions = LayoutOptions.Center,
                                HorizontalOptions = LayoutOptions.End,
                            }.Row(0).RowSpan(2).Column(1),
                        }
                    }
                }
            };
        }
    }
}
