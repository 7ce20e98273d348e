/*
 * Builds the login page in code: a scrolling form grid and a hidden bottom-sheet overlay, both
 * stretched to fill an AbsoluteLayout. All fields are set here, so this must run before they are
 * used.
 */
using Xamarin.Forms;
using BrireDor;
using BrireDor.Helpers;
using Xamarin.Forms.Xaml;
using BrireDor.Models;
using Microsoft.AppCenter.Crashes;
using BrireDor.Translations;
using BrireDor.Effects;
using BrireDor.UI;

namespace BrireDor.Screens.Profile
{
    public partial class LoginEmailPage : BasePage
    {
        private ScrollView RootLayout;
        private TapGestureRecognizer imgCloseTapGesture;
        private BoxView EntryTopSpaceView;
        private CustomEntry EntryEmail;
        private BoxView EmailDividerView;
        private Label ErrorLabelView;
        private CustomEntry EntryPassword;
        private Label PasswordErrorLabelView;
        private BoxView LoginSpaceBoxView;
        /// <summary>
        /// A tappable Frame rather than a Button. It starts with the disabled colour and the tag
        /// "Disable", and shares grid row 12 with the hidden ButtonLogin.
        /// </summary>
        private Frame NextButton;
        private Label NextLabel;
        private Image NextImage;
        private Button ButtonLogin;
        private Grid ButtonGoogleLoginLayout;
        private Button ButtonGoogleLogin;
        private Grid ButtonMicrosoftLoginLayout;
        private Button ButtonMicroftLogin;
        private Button ButtonForgotPassword;
        /// <summary>
        /// Added after RootLayout, so it draws on top. Tapping its empty upper row raises the
        /// bottom-sheet tap handler.
        /// </summary>
        private Grid BottomSheetRootLayout;
        private StackLayout EmptyLayout;
        private StackLayout BottomSheetChildView;
        private StackLayout CloseImageLayout;
        private Image CloseImage;
        private ListView EnvironMentListView;

        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private static T GetResource<T>(string key)
        {
            // The indexer throws for a missing key, and the cast throws for a wrong type.
            return (T)Application.Current.Resources[key];
        }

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

            imgCloseTapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            var closeImage = new Image
            {
                Source = "Close_gray",
                HorizontalOptions = LayoutOptions.End
            };
            closeImage.GestureRecognizers.Add(imgCloseTapGesture);
            Grid.SetRow(closeImage, 0);

            var logoImage = new Image
            {
                Source = "briredor_logo_small",
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(logoImage, 1);

            var welcomeLabel = new Label
            {
                Text = Translate("Label_welcome"),
                Style = GetResource<Style>("SmallLabelTitleStyle"),
                FontSize = 36,
                Margin = new Thickness(0, 26, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(welcomeLabel, 2);

            var messageLabel = new Label
            {
                Text = Translate("Label_message"),
                FontSize = 22,
                TextColor = GetResource<Color>("ScoreLabelColor"),
                Margin = new Thickness(0, 14, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(messageLabel, 3);

            EntryTopSpaceView = new BoxView { HeightRequest = 20 };
            Grid.SetRow(EntryTopSpaceView, 4);

            EntryEmail = new CustomEntry
            {
                HeightRequest = 50,
                Keyboard = Keyboard.Email,
                Placeholder = Translate("LabelEmail"),
                UnderlineColor = GetResource<Color>("ColorTransperent"),
                UnderlineColorWhenInvalid = GetResource<Color>("ColorTransperent"),
                UnderlineActiveColor = GetResource<Color>("ColorTransperent")
            };
            Grid.SetColumn(EntryEmail, 0);

            var emailGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0, 30, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Children = { EntryEmail }
            };
            Grid.SetRow(emailGrid, 5);

            EmailDividerView = new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = GetResource<Color>("ColorTextSecondary")
            };
            Grid.SetRow(EmailDividerView, 6);

            ErrorLabelView = new Label
            {
                IsVisible = false,
                Margin = new Thickness(0, 8, 0, 0),
                Text = Translate("ErrorMessageWrongFormatEmail"),
                FontSize = 12,
                TextColor = GetResource<Color>("ColorError"),
                FontFamily = "HelveticaNeue-Bold"
            };
            Grid.SetRow(ErrorLabelView, 7);

            EntryPassword = new CustomEntry
            {
                HeightRequest = 50,
                Margin = new Thickness(0, 10, 0, 0),
                IsVisible = false,
                IsPassword = true,
                Placeholder = Translate("LabelPassword"),
                UnderlineColor = GetResource<Color>("ColorTextSecondary"),
                UnderlineColorWhenInvalid = GetResource<Color>("ColorError"),
                UnderlineActiveColor = GetResource<Color>("ColorPrimary")
            };
            Grid.SetRow(EntryPassword, 8);

            PasswordErrorLabelView = new Label
            {
                IsVisible = false,
                Margin = new Thickness(3, 8, 0, 0),
                Text = Translate("ErrorMessageLoginInvalidCredentials"),
                FontSize = 12,
                TextColor = GetResource<Color>("ColorError"),
                FontFamily = "HelveticaNeue-Bold"
            };
            Grid.SetRow(PasswordErrorLabelView, 9);

            LoginSpaceBoxView = new BoxView { IsVisible = true };
            Grid.SetRow(LoginSpaceBoxView, 11);

            NextLabel = new Label
            {
                Text = Translate("ButtonNext"),
                TextColor = GetResource<Color>("ColorBackground"),
                Style = GetResource<Style>("LabelTextEmphasisStyle"),
                VerticalOptions = LayoutOptions.Center
            };

            NextImage = new Image
            {
                Source = "Arrow_back_white",
                Rotation = 180,
                Margin = new Thickness(10, 0, 0, 0),
                HeightRequest = 11,
                WidthRequest = 16
            };

            var nextTapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            nextTapGesture.Tapped += NextButton_Tapped;

            NextButton = new Frame
            {
                CornerRadius = 25,
                Padding = new Thickness(0),
                BackgroundColor = GetResource<Color>("DisabledButtonColor"),
                HeightRequest = 50,
                HasShadow = false,
                Margin = new Thickness(0, 0, 0, 89),
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    Children = { NextLabel, NextImage }
                }
            };
            NextButton.SetValue(BindableProperties.TagProperty, "Disable");
            NextButton.GestureRecognizers.Add(nextTapGesture);
            Grid.SetRow(NextButton, 12);

            ButtonLogin = new Button
            {
                IsVisible = false,
                Text = Translate("ButtonLogin"),
                Style = GetResource<Style>("ButtonPrimaryStyle"),
                Margin = new Thickness(5, 15, 5, 0)
            };
            Grid.SetRow(ButtonLogin, 12);

            ButtonGoogleLogin = new Button
            {
                Margin = new Thickness(5),
                Text = Translate("Label_LoginWithGoogle"),
                Image = "googlelogo_icon",
                Style = GetResource<Style>("ButtonPrimaryStyle"),
                BackgroundColor = GetResource<Color>("ColorBackground"),
                TextColor = GetResource<Color>("ColorTextTertiary")
            };

            ButtonGoogleLoginLayout = new Grid
            {
                IsVisible = false,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0, 10),
                Children = { ButtonGoogleLogin }
            };
            ButtonGoogleLoginLayout.Effects.Add(new ElevationEffect { Elevation = 5, ShadowRange = 0.2f });
            Grid.SetRow(ButtonGoogleLoginLayout, 13);

            ButtonMicroftLogin = new Button
            {
                Margin = new Thickness(5),
                Text = Translate("Label_LoginWithMicrosoft"),
                Image = "login_microsoft",
                Style = GetResource<Style>("ButtonPrimaryStyle"),
                BackgroundColor = GetResource<Color>("ColorBackground"),
                TextColor = GetResource<Color>("ColorTextTertiary")
            };

            ButtonMicrosoftLoginLayout = new Grid
            {
                IsVisible = false,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0, 0, 0, 10),
                Children = { ButtonMicroftLogin }
            };
            ButtonMicrosoftLoginLayout.Effects.Add(new ElevationEffect { Elevation = 4, ShadowRange = 0.2f });
            Grid.SetRow(ButtonMicrosoftLoginLayout, 14);

            ButtonForgotPassword = new Button
            {
                IsVisible = false,
                Text = Translate("ButtonForgotPassword"),
                Style = GetResource<Style>("ButtonAsTextStyle")
            };
            Grid.SetRow(ButtonForgotPassword, 15);

            var contentGrid = new Grid
            {
                BackgroundColor = GetResource<Color>("ColorBackground"),
                Margin = new Thickness(40, 0),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children =
                {
                    closeImage,
                    logoImage,
                    welcomeLabel,
                    messageLabel,
                    EntryTopSpaceView,
                    emailGrid,
                    EmailDividerView,
                    ErrorLabelView,
                    EntryPassword,
                    PasswordErrorLabelView,
                    LoginSpaceBoxView,
                    NextButton,
                    ButtonLogin,
                    ButtonGoogleLoginLayout,
                    ButtonMicrosoftLoginLayout,
                    ButtonForgotPassword
                }
            };

            RootLayout = new ScrollView { Content = contentGrid };
            AbsoluteLayout.SetLayoutBounds(RootLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(RootLayout, AbsoluteLayoutFlags.All);

            var bottomSheetTapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            bottomSheetTapGesture.Tapped += BottomSheetTapRecognizer_Tapped;

            EmptyLayout = new StackLayout();
            EmptyLayout.GestureRecognizers.Add(bottomSheetTapGesture);
            Grid.SetRow(EmptyLayout, 0);

            CloseImage = new Image
            {
                HeightRequest = 18,
                WidthRequest = 14,
                Source = "Close_gray"
            };

            var closeTapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            closeTapGesture.Tapped += CloseGestureRecognizer_Tapped;

            CloseImageLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(20, 20, 20, 27),
                Children = { CloseImage }
            };
            CloseImageLayout.GestureRecognizers.Add(closeTapGesture);

            var environmentTitleLabel = new Label
            {
                Style = GetResource<Style>("LabelTitleStyle"),
                Text = Translate("Label_SelectLoginEnvironment"),
                Margin = new Thickness(30, 0, 30, 46)
            };

            EnvironMentListView = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                RowHeight = 90,
                ItemTemplate = new DataTemplate(LoadEnvironmentItemTemplate)
            };

            BottomSheetChildView = new StackLayout
            {
                BackgroundColor = GetResource<Color>("ColorBackground"),
                VerticalOptions = LayoutOptions.End,
                Children = { CloseImageLayout, environmentTitleLabel, EnvironMentListView }
            };
            BottomSheetChildView.Effects.Add(new RoundCornersBackgroundEffect
            {
                Corners = CornersFor.TopOnly,
                BackGroundColor = GetResource<Color>("ColorBackground"),
                CornerRadius = 10
            });
            Grid.SetRow(BottomSheetChildView, 1);

            BottomSheetRootLayout = new Grid
            {
                IsVisible = false,
                BackgroundColor = GetResource<Color>("ProgressBarTransperent"),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children = { EmptyLayout, BottomSheetChildView }
            };
            AbsoluteLayout.SetLayoutBounds(BottomSheetRootLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(BottomSheetRootLayout, AbsoluteLayoutFlags.All);

            Content = new AbsoluteLayout
            {
                Children = { RootLayout, BottomSheetRootLayout }
            };
        }
    }
}
