using System;
using System.Diagnostics;
using Xamarin.Forms;
using BrireDor.Infrastructure;
using BrireDor.Globals;
using System.Threading.Tasks;
using BrireDor.ViewModels.App;
using Plugin.Connectivity;
using BrireDor.Screens.Home;
using Microsoft.AppCenter.Crashes;
using BrireDor.ModelsRef.Cml;
using BrireDor.ViewModels.Access;
using BrireDor.CallLogic;
using BrireDor.Screens.Compliment;
using BrireDor.Screens.Conversation;
using BrireDor.Screens.Feedback;
using BrireDor.Screens.History;
using BrireDor.Screens.Portfolio;
using BrireDor.Screens.Profile;
using BrireDor.Screens.Settings;
using BrireDor.Translations;
using BrireDor.UI;
using BrireDor.Effects;

namespace BrireDor.Screens.Messages
{
	public partial class MessagesOverview : BasePage
	{
		#region Fields
		private readonly AppViewModel _appViewModel;
        private bool _isSearch = false;
        private bool _isWriting = false;
        private string searchText;
		#endregion

		#region Layout Fields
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

		#region Constructors
		public MessagesOverview()
		{
			InitializeComponent();
			_appViewModel = ((App)App.Current).AppViewModel;
            MessagingCenter.Subscribe<HomeScreen>(this, "EvaluateTopics", (obj) => { Populate(); Debug.WriteLine("EvaluateTopics"); });
            MessagingCenter.Subscribe<ListView>(this, "MessagesTopicsToST", (obj) => { _isWriting = true; SpeechToText(); Debug.WriteLine("MessagesTopicsToST"); });
		}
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

			var itemTemplate = new DataTemplate();
			var templateLoader = new MessageTemplateLoader
			{
				parentValues = new object[] { itemTemplate, ListView, mainGrid, rootLayout, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
			ListView.ItemTemplate = itemTemplate;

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
			return (T)Application.Current.Resources[key];
		}

		private static string Translate(string key)
		{
			return (string)((Xamarin.Forms.Xaml.IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
		}

		#endregion

		#region Event Handlers

		async void PortfolioImageLayout_Tapped(object sender, EventArgs e)
		{
			var page = new PortfolioOverview();
			await _appViewModel.NavigatePortfolioAsync(page);
		}

		async void HandleOnCloseButtonClicked(object sender, EventArgs e)
		{
			await _appViewModel.NavigateGivingAsync();
		}




		async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			BottomTransperentLayout.FadeTo(0, 75);
			PlusLayout.FadeTo(0, 75);
			UpperTransperentLayout.FadeTo(0, 75);
			await Task.Delay(100);
			BottomTransperentLayout.FadeTo(1);
			PlusLayout.FadeTo(1);
			UpperTransperentLayout.FadeTo(1);

			await _appViewModel.NavigateHomeAsync();
		}

		async void LeftImageLayout_Tapped(object sender, EventArgs e)
		{
			BottomTransperentLayout.FadeTo(0, 75);
			PlusLayout.FadeTo(0, 75);
			TransperentLayout.FadeTo(0, 75);
			await Task.Delay(100);
			BottomTransperentLayout.FadeTo(1);
			PlusLayout.FadeTo(1);
			TransperentLayout.FadeTo(1);

			await _appViewModel.NavigateGivingAsync();
		}

		async void CenterImageLayout_Tapped(object sender, EventArgs e)
		{
			BottomTransperentLayout.FadeTo(0, 75);
			PlusLayout.FadeTo(0, 75);
			TransperentLayout.FadeTo(0, 75);
			await Task.Delay(100);
			BottomTransperentLayout.FadeTo(1);
			PlusLayout.FadeTo(1);
			TransperentLayout.FadeTo(1);

			if (DataService.Instance.FeedbackConfiguration.ListSelection == ReferenceLists.FeedbackSR_List)
			{
				var page = new RequestFeedbackScreen(ReferenceLists.FeedbackView_Request);
				await _appViewModel.NavigateRequestFeedbackAsync(page);
			}
			else
			{
				await _appViewModel.NavigateRequestFeedbackAsync();
			}
		}

		async void RightImageLayout_Tapped(object sender, EventArgs e)
		{
			DataService.Instance.GoodMessageApp.ListId = null;
			BottomTransperentLayout.FadeTo(0, 75);
			PlusLayout.FadeTo(0, 75);
			TransperentLayout.FadeTo(0, 75);
			await Task.Delay(100);
			BottomTransperentLayout.FadeTo(1);
			PlusLayout.FadeTo(1);
			TransperentLayout.FadeTo(1);

			await _appViewModel.NavigateFeedbackAsync();
		}



		async void Profile_Tapped(object sender, EventArgs e)
		{
			try
			{
				var brokeredMessage = new BrokeredMessage(EventType.Navigation, new ScreenNavigation(new ProfilOverview()));
				await Sender.SendAsync(brokeredMessage);
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}
		}

		void Handle_SearchButtonPressed(object sender, System.EventArgs e)
		{
			if (DataService.Instance.ws.SearchRequestCallCenter == false) return;

			_isSearch = false;
			_isWriting = false;

			InsertSearchObject searchObject = new InsertSearchObject();
			searchObject.SearchObjectId = "";

			// Clear search properties of DataService
			DataService.Instance.TxtSearch = null;

			var brokeredMessageString = new BrokeredMessage(EventType.SearchTopic, searchObject);

			// Send the message to the HomeScreen
			Sender.SendAsync(brokeredMessageString);
		}

		async void SpeechToText()
		{
			try
			{
				string text;
				bool tmp;

				while (_isWriting)
				{
					if (_isSearch == false) return;

					await Task.Delay(500);
					if (searchText != null && searchText != "")
					{
						text = searchText;
						await Task.Delay(500);
					}
					else if (DataService.Instance.txtCF == "")
					{
						continue;
					}
					else
					{
						text = DataService.Instance.txtCF;
					}
					if (DataService.Instance.txtCL.ToString().Equals(""))
					{
						tmp = true;
					}
					else
					{
						tmp = false;
					}


					if (!(Symbols.SearchPhraseHasCorrectStarting(text)))
					{
						Sender.SendAsync(new BrokeredMessage(EventType.Popup, new PopupMessage("Æ déhela kälâ:\n\"" + BrireDor.CallLogic.BtnLogic.StartingIndicator + "<kherh>\"", 3000)));

					}
					else if (searchText != null && searchText != "")
					{
						searchText = null;
						await Task.Delay(50);
						MessagingCenter.Send<MessagesOverview, string>(this, "EvaluateTopics", text);
					}
					else if (Symbols.SearchHasSearchPhrase(text) || tmp == true)
					{
						DataService.Instance.SendText(text);//Sends the Text to the HomeScreen to give it to the WebSocket service
					}
					else
					{
						Sender.SendAsync(new BrokeredMessage(EventType.Popup, new PopupMessage("Wa hé tèlâ:\n\"" + BrireDor.CallLogic.BtnLogic.StartingIndicator + "<kherh> <bâmpâ>\"", 3000)));
						continue;
					}
					DataService.Instance.txtCL = "";
					DataService.Instance.txtCF = "";
				}
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}
		}


		#endregion

		#region Public and Private Methods

		private void Populate()
		{
            if (DataService.Instance.MessageApp.Topic.Count == 0)
            {
                EmptyStateView.FadeTo(1, 150);
            }
            else
            {
                EmptyStateView.FadeTo(0);
            }
			MessagesCountFrame.IsVisible = false;
			ListView.ItemsSource = DataService.Instance.MessageApp.Topic;
            _isSearch = true;
		}
        #endregion
	}
}
