/*
 * Builds the messages page in code. A four-row grid holds the header, a shadow, the message list
 * and the tab bar. A second full-screen grid holds the plus menu, and because it is added last it
 * draws on top. Both grids stretch to the full bounds of an AbsoluteLayout. Static helpers read
 * application resources and translations and build the circle-backed menu items.
 */
using System;
using System.Diagnostics;
using Xamarin.Forms;
using System.Threading.Tasks;
using Plugin.Connectivity;
using BrireDor.Screens.Feedback;
using BrireDor.Screens.Portfolio;
using BrireDor.Screens.Profile;
using BrireDor.Translations;
using BrireDor.UI;
using BrireDor.Effects;

namespace BrireDor.Screens.Messages
{
	public partial class MessagesOverview : BasePage
	{
		#region Layout Fields
		/// <summary>
		/// Starts hidden, and its label holds placeholder text until the page updates it.
		/// </summary>
		private Frame MessagesCountFrame;
		private Label MessagesCountLabel;
		private StackLayout EmptyStateView;
		private ListView ListView;
		private Tabbar BottomTabBar;
		private BoxView TransperentLayout;
		private BoxView PlusLayout;
		private BoxView BottomTransperentLayout;
		private BoxView UpperTransperentLayout;
		private StackLayout LeftImageLayout;
		private Label LeftLabel;
		private StackLayout RightImageLayout;
		private Label RightLabel;
		private StackLayout CenterImageLayout;
		private Label CentrelLabel;
		private StackLayout PortfolioImageLayout;
		private Label PortfolioLabel;
		private Image PlusImage;
		#endregion

		#region Layout

		private void InitializeComponent()
		{
			Resources = new ResourceDictionary
			{
				new Style(typeof(Grid))
				{
					Setters =
					{
						new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d },
						new Setter { Property = Grid.RowSpacingProperty, Value = 0d }
					}
				},
				new Style(typeof(StackLayout))
				{
					Setters =
					{
						new Setter { Property = StackLayout.SpacingProperty, Value = 0d }
					}
				}
			};

			var rootLayout = new AbsoluteLayout();

			// Header with title, message count and profile button
			var titleLabel = new Label
			{
				Text = Translate("NavigationBarMessages"),
				Style = FromResources<Style>("SmallLabelTitleStyle"),
				FontSize = 20,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};

			MessagesCountLabel = new Label
			{
				Text = "13",
				TextColor = FromResources<Color>("ColorBackground"),
				FontSize = 12
			};

			MessagesCountFrame = new Frame
			{
				IsVisible = false,
				CornerRadius = 10,
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = FromResources<Color>("ColorPrimary"),
				Padding = new Thickness(9, 2, 9, 2),
				Margin = new Thickness(9, 0, 0, 0),
				HasShadow = false,
				Content = MessagesCountLabel
			};

			var titleLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Padding = new Thickness(0),
				Margin = new Thickness(0, 20, 0, 15),
				Spacing = 0,
				Children = { titleLabel, MessagesCountFrame }
			};
			Grid.SetRow(titleLayout, 0);

			var profileTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			profileTap.Tapped += Profile_Tapped;
			var profileLayout = new Grid
			{
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(0, 0, 27, 0),
				Children =
				{
					new Image { WidthRequest = 22, HeightRequest = 22, Source = "TabbarIconProfile" }
				}
			};
			profileLayout.GestureRecognizers.Add(profileTap);

			var headerGrid = new Grid
			{
				Children = { titleLayout, profileLayout }
			};

			var shadowView = new GradientContentView
			{
				HeightRequest = 10,
				VerticalOptions = LayoutOptions.Start,
				StartColor = FromResources<Color>("ColorShadowStart"),
				EndColor = FromResources<Color>("ColorShadowEnd")
			};
			shadowView.SetValue(GradientContentView.OrientationProperty, GradientOrientation.Vertical);
			Grid.SetRow(shadowView, 1);

			// Empty state
			EmptyStateView = new StackLayout
			{
				IsVisible = false,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Children =
				{
					new Image { Source = "Empty_state_messages" },
					new Label
					{
						Style = FromResources<Style>("LabelBlueTitleStyle"),
						Text = Translate("EmptyStateTextMessages"),
						HorizontalTextAlignment = TextAlignment.Center,
						Margin = new Thickness(35, 41, 35, 0)
					},
					new Label
					{
						Text = Translate("Empty_EmptyMessageExplanation"),
						FontSize = 16,
						TextColor = FromResources<Color>("LightGrayColor"),
						Style = FromResources<Style>("CustomFontHintStyle"),
						HorizontalTextAlignment = TextAlignment.Center,
						Margin = new Thickness(40, 28, 40, 0)
					}
				}
			};
			Grid.SetRow(EmptyStateView, 2);

			ListView = new ListView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				SeparatorVisibility = SeparatorVisibility.None,
				RowHeight = 68
			};
			Grid.SetRow(ListView, 2);

			BottomTabBar = new Tabbar(false)
			{
				VerticalOptions = LayoutOptions.End
			};
			BottomTabBar.SetValue(Tabbar.ActiveTabProperty, "MessagesOverview");
			Grid.SetRow(BottomTabBar, 3);

			var mainGrid = new Grid
			{
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Auto }
				},
				Children = { headerGrid, shadowView, EmptyStateView, ListView, BottomTabBar }
			};
			AbsoluteLayout.SetLayoutBounds(mainGrid, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.All);

			ListView.ItemTemplate = new DataTemplate(CreateMessageCell);

			// Plus menu overlay
			var overlayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			overlayTap.Tapped += TapGestureRecognizer_Tapped;
			TransperentLayout = new BoxView
			{
				BackgroundColor = FromResources<Color>("ProgressBarTransperent")
			};
			TransperentLayout.GestureRecognizers.Add(overlayTap);
			Grid.SetColumn(TransperentLayout, 0);
			Grid.SetColumnSpan(TransperentLayout, 2);
			Grid.SetRowSpan(TransperentLayout, 4);
			Grid.SetRow(TransperentLayout, 0);

			PlusLayout = new BoxView
			{
				HeightRequest = 73,
				WidthRequest = 73,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0, 10, 0, -7)
			};
			PlusLayout.Effects.Add(CircleEffect(FromResources<Color>("ColorPrimary"), 73));
			Grid.SetColumnSpan(PlusLayout, 2);
			Grid.SetRow(PlusLayout, 3);

			BottomTransperentLayout = new BoxView
			{
				HeightRequest = 55,
				WidthRequest = 55,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0)
			};
			BottomTransperentLayout.Effects.Add(CircleEffect(FromResources<Color>("WhiteTransparentColor"), 55));
			Grid.SetColumnSpan(BottomTransperentLayout, 2);
			Grid.SetRow(BottomTransperentLayout, 3);

			UpperTransperentLayout = new BoxView
			{
				HeightRequest = 80,
				WidthRequest = 80,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0, 0, 0, -10)
			};
			UpperTransperentLayout.Effects.Add(CircleEffect(FromResources<Color>("WhiteTransparentColor"), 80));
			Grid.SetColumnSpan(UpperTransperentLayout, 2);
			Grid.SetRow(UpperTransperentLayout, 3);

			// Give compliment
			var leftTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			leftTap.Tapped += LeftImageLayout_Tapped;
			LeftLabel = CreateMenuLabel("HandoutCompliment", LayoutOptions.Center);
			LeftImageLayout = new StackLayout
			{
				Margin = new Thickness(0, 10, 0, 0),
				HorizontalOptions = LayoutOptions.Start,
				Children =
				{
					new Grid
					{
						HorizontalOptions = LayoutOptions.Center,
						Children =
						{
							CreateMenuCircle(),
							new Image { Source = "menu_givecompliment", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center }
						}
					},
					LeftLabel
				}
			};
			LeftImageLayout.GestureRecognizers.Add(leftTap);
			Grid.SetColumn(LeftImageLayout, 0);
			Grid.SetRow(LeftImageLayout, 2);

			// Give feedback
			var rightTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			rightTap.Tapped += RightImageLayout_Tapped;
			RightLabel = CreateMenuLabel("Label_GiveFeeback", LayoutOptions.Center);
			RightImageLayout = new StackLayout
			{
				Margin = new Thickness(0, 0, 10, 0),
				HorizontalOptions = LayoutOptions.End,
				Children =
				{
					new Grid
					{
						HorizontalOptions = LayoutOptions.Center,
						Children =
						{
							CreateMenuCircle(),
							new Image { Source = "menu_givefeedback", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center }
						}
					},
					RightLabel
				}
			};
			RightImageLayout.GestureRecognizers.Add(rightTap);
			Grid.SetColumn(RightImageLayout, 1);
			Grid.SetRow(RightImageLayout, 2);

			// Ask feedback
			var centerTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			centerTap.Tapped += CenterImageLayout_Tapped;
			var askCircle = CreateMenuCircle();
			askCircle.VerticalOptions = LayoutOptions.Center;
			CentrelLabel = CreateMenuLabel("Label_askfeedback", LayoutOptions.CenterAndExpand);
			Grid.SetRow(CentrelLabel, 1);
			CenterImageLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness(55, 0, 0, 0),
				Children =
				{
					new Grid
					{
						HorizontalOptions = LayoutOptions.End,
						RowDefinitions =
						{
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = GridLength.Auto }
						},
						Children =
						{
							askCircle,
							new Image { Source = "menu_askfeedback", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center },
							CentrelLabel
						}
					}
				}
			};
			CenterImageLayout.GestureRecognizers.Add(centerTap);
			Grid.SetColumn(CenterImageLayout, 0);
			Grid.SetRow(CenterImageLayout, 1);

			// Portfolio
			var portfolioTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			portfolioTap.Tapped += PortfolioImageLayout_Tapped;
			var portfolioCircle = CreateMenuCircle();
			portfolioCircle.VerticalOptions = LayoutOptions.Center;
			Grid.SetRow(portfolioCircle, 0);
			var portfolioIcon = new Image { Source = "menu_portfolio", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
			Grid.SetRow(portfolioIcon, 0);
			PortfolioLabel = CreateMenuLabel("Label_portfolio", LayoutOptions.CenterAndExpand);
			Grid.SetRow(PortfolioLabel, 1);
			PortfolioImageLayout = new StackLayout
			{
				Margin = new Thickness(0, 0, 55, 0),
				HorizontalOptions = LayoutOptions.Center,
				Children =
				{
					new Grid
					{
						HorizontalOptions = LayoutOptions.Start,
						RowDefinitions =
						{
							new RowDefinition { Height = GridLength.Auto },
							new RowDefinition { Height = GridLength.Auto }
						},
						Children = { portfolioCircle, portfolioIcon, PortfolioLabel }
					}
				}
			};
			PortfolioImageLayout.GestureRecognizers.Add(portfolioTap);
			Grid.SetColumn(PortfolioImageLayout, 1);
			Grid.SetRow(PortfolioImageLayout, 1);

			PlusImage = new Image
			{
				HeightRequest = 20,
				WidthRequest = 20,
				VerticalOptions = LayoutOptions.End,
				HorizontalOptions = LayoutOptions.Center,
				Source = "Home_BottomAdd",
				Margin = new Thickness(0, 0, 0, 20)
			};
			Grid.SetColumnSpan(PlusImage, 2);
			Grid.SetRow(PlusImage, 3);

			var plusTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			plusTap.Tapped += TapGestureRecognizer_Tapped;
			var plusButton = new BoxView
			{
				WidthRequest = 70,
				HeightRequest = 70,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0, 0, 0, -10)
			};
			plusButton.GestureRecognizers.Add(plusTap);
			plusButton.Effects.Add(CircleEffect(Color.Transparent, 70));
			Grid.SetColumnSpan(plusButton, 2);
			Grid.SetRow(plusButton, 3);

			var menuGrid = new TouchControlGrid
			{
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Star },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto }
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Star }
				},
				Children =
				{
					TransperentLayout,
					PlusLayout,
					BottomTransperentLayout,
					UpperTransperentLayout,
					LeftImageLayout,
					RightImageLayout,
					CenterImageLayout,
					PortfolioImageLayout,
					PlusImage,
					plusButton
				}
			};
			AbsoluteLayout.SetLayoutBounds(menuGrid, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(menuGrid, AbsoluteLayoutFlags.All);

			rootLayout.Children.Add(mainGrid);
			rootLayout.Children.Add(menuGrid);
			Content = rootLayout;
		}

		private static Image CreateMenuCircle()
		{
			var image = new Image
			{
				WidthRequest = 70,
				HeightRequest = 70,
				HorizontalOptions = LayoutOptions.Center
			};
			image.Effects.Add(CircleEffect(FromResources<Color>("ColorBackground"), 70));
			return image;
		}

		private static Label CreateMenuLabel(string textKey, LayoutOptions horizontalOptions)
		{
			return new Label
			{
				Text = Translate(textKey),
				TextColor = FromResources<Color>("ColorBackground"),
				Style = FromResources<Style>("LabelTextEmphasisStyle"),
				FontSize = 12,
				HorizontalOptions = horizontalOptions
			};
		}

		/// <summary>
		/// Each call passes the same size as the view's width and height request, e.g. 73 for
		/// PlusLayout.
		/// </summary>
		private static CircleBackgroundEffect CircleEffect(Color color, int dimension)
		{
			return new CircleBackgroundEffect
			{
				BackgroundColor = color,
				Dimension = dimension
			};
		}

		private static T FromResources<T>(string key)
		{
			// A missing key or a value of the wrong type throws here, while the page is being
			// built.
			return (T)Application.Current.Resources[key];
		}

		private static string Translate(string key)
		{
			// Calls the markup extension directly, with no service provider, to get the localized
			// string.
			return (string)new TranslateExtension { Text = key }.ProvideValue(null);
		}

		#endregion
	}
}
