using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json.Linq;
using BrireDor.Helpers;
using BrireDor.Models;
using BrireDor.Screens;
using BrireDor.Services;
using BrireDor.Services.DataProviders;
using BrireDor.Services.DependencyServices;
using BrireDor.Storage;
using BrireDor.Translations;
using BrireDor.UI;
using BrireDor.ValidationRules;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginEmailPage : BasePage
    {
        EntryValidator EmailValidator;
        Models.Environment selectedEnvironment;

        private EnvironmentDataProvider environmentsDataProvider;

        public LoginEmailPage()
        {
            InitializeComponent();
            RootLayout.BackgroundColor = (Color)Application.Current.Resources["ColorBackground"];
#if __IOS__
            EntryTopSpaceView.WidthRequest = 30;
#endif
            TapGestureRecognizer googleLoginRecognizer = new TapGestureRecognizer();
            googleLoginRecognizer.Tapped += ButtonSSOLogin_Clicked;
            ButtonGoogleLoginLayout.GestureRecognizers.Add(googleLoginRecognizer);

            TapGestureRecognizer microsoftLoginRecognizer = new TapGestureRecognizer();
            microsoftLoginRecognizer.Tapped += ButtonSSOLogin_Clicked;
            ButtonMicrosoftLoginLayout.GestureRecognizers.Add(microsoftLoginRecognizer);

            FillValidationRules();

            ButtonLogin.Clicked += ButtonLogin_Clicked;
            ButtonForgotPassword.Clicked += ButtonForgotPassword_Clicked;
            ButtonGoogleLogin.Clicked += ButtonSSOLogin_Clicked;
            ButtonMicroftLogin.Clicked += ButtonSSOLogin_Clicked;

            EntryEmail.TextChanged += EntryEmail_TextChanged;
            EntryPassword.TextChanged += EntryPassword_TextChanged;
            EnvironMentListView.ItemSelected += EnvironMentListView_ItemSelected;
            EnvironMentListView.ItemTapped += EnvironMentListView_ItemTapped;
            imgCloseTapGesture.Tapped += ImgCloseTapGesture_Tapped;

            this.On<iOS>().SetUseSafeArea(true);
        }

        void ButtonSSOLogin_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new LoginWithSSOPage(selectedEnvironment, EntryEmail.Text));
        }

        private void EntryEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            HideEmailError();
            HidePasswordError();

            FetchEmailEnvironments(true);

            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                DisableNextButton();
            }
            else
            {
                EnableNextButton();
            }
        }

        private void EntryPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            HidePasswordError();
        }

        private async void FetchEmailEnvironments(bool isInBackground)
        {
            if (EmailValidator.Validate())
            {
                if (!InternetConnectionAvailable)
                    return;

                if (!isInBackground)
                    DisplayActivityIndicator(Translations.Translations.LabelLoading);

                HideBottomButtons();

                System.Collections.Generic.List<Models.Environment> environments;
                if (environmentsDataProvider == null)
                {
                    environmentsDataProvider = new EnvironmentDataProvider(EntryEmail.Text);
                    environments = await environmentsDataProvider.GetAll();
                }
                else
                {
                    environments = await environmentsDataProvider.GetNewAll(EntryEmail.Text);
                }

                if (environments != null && environments.Count() > 0)
                {
                    EntryEmail.Unfocus();

                    if (environments.Count > 1)
                    {
                        EnvironMentListView.ItemsSource = environments;
                        ShowBottomSheetView();
                    }
                    else
                    {
                        selectedEnvironment = environments[0];
                        ShowBottomButtons();
                    }

                    DependencyService.Get<IKeyboardHelper>()?.HideKeyboard();
                }
                else if (!environmentsDataProvider.ISTaskCancelled)
                {
                    if (!isInBackground)
                        ShowEmailError(Translations.Translations.ErrorMessagEmailNotExist);
                }

                HideActivityIndicator();
            }
            else
            {
                if (!isInBackground)
                    ShowEmailError(Translations.Translations.ErrorMessageWrongFormatEmail);
            }
        }

        private void ShowEmailError(string text)
        {
            ErrorLabelView.Text = text;
            ErrorLabelView.IsVisible = true;
            EntryEmail.PlaceholderColor = (Color)Application.Current.Resources["ColorError"];
            EmailDividerView.BackgroundColor = (Color)Application.Current.Resources["ColorError"];
        }

        private void HideEmailError()
        {
            ErrorLabelView.IsVisible = false;
            EntryEmail.PlaceholderColor = (Color)Application.Current.Resources["ColorTextSecondary"];
            EmailDividerView.BackgroundColor = (Color)Application.Current.Resources["ColorTextSecondary"];
        }

        private void ShowPasswordError()
        {
            EntryPassword.IsValid = false;
            PasswordErrorLabelView.IsVisible = true;
        }

        private void HidePasswordError()
        {
            EntryPassword.IsValid = true;
            PasswordErrorLabelView.IsVisible = false;
        }

        private void CloseGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            CloseBottomSheetView();
        }

        private void FillValidationRules()
        {
            this.EmailValidator = new EntryValidator(this.EntryEmail,
                new IsNotNullOrEmptyRule<string>(),
                new TextLengthValidationRule(1, 255, false),
                RegexValidationRule.EmailRule());
        }

        private async void ShowBottomSheetView()
        {
            BottomSheetRootLayout.IsVisible = true;
            BottomSheetRootLayout.Opacity = 0;
            BottomSheetChildView.TranslationY = BottomSheetRootLayout.Bounds.Height;

            // Wait for both animations to complete.
            await Task.WhenAll(
            BottomSheetChildView.TranslateTo(0d, 0d, 600, Easing.Linear),
            BottomSheetRootLayout.FadeTo(1, 600)
            );
        }

        private void EnvironMentListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            selectedEnvironment = e.Item as BrireDor.Models.Environment;
            ShowBottomButtons();
            CloseBottomSheetView();
        }

        private void ShowBottomButtons()
        {
            if (selectedEnvironment.Authentication.IsPasswordEnabled)
            {
                EntryPassword.IsVisible = true;
                ButtonLogin.IsVisible = true;
                ButtonForgotPassword.IsVisible = true;
            }

            if (selectedEnvironment.Authentication.SSO != null)
            {
                if (selectedEnvironment.Authentication.SSO.Provider.Contains("azure"))
                {
                    ButtonMicrosoftLoginLayout.IsVisible = true;
                    ButtonGoogleLoginLayout.IsVisible = false;
                }
                else
                {
                    ButtonMicrosoftLoginLayout.IsVisible = false;
                    ButtonGoogleLoginLayout.IsVisible = true;
                }
            }

            LoginSpaceBoxView.IsVisible = false;
            EntryTopSpaceView.IsVisible = false;
            NextButton.IsVisible = false;

            RootLayout.ForceLayout();
        }

        private void HideBottomButtons()
        {
            EntryPassword.IsVisible = false;
            ButtonLogin.IsVisible = false;
            ButtonGoogleLoginLayout.IsVisible = false;
            ButtonMicrosoftLoginLayout.IsVisible = false;
            ButtonForgotPassword.IsVisible = false;
            LoginSpaceBoxView.IsVisible = true;
            NextButton.IsVisible = true;
            EntryTopSpaceView.IsVisible = true;
        }

        private void EnvironMentListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            //this is to clear the selected item in the listview so that when the view is reopened, there is no selected item
            EnvironMentListView.SelectedItem = null;
        }

        public async void CloseBottomSheetView()
        {
            await Task.WhenAll(
                    BottomSheetChildView.TranslateTo(0, (uint)BottomSheetChildView.Bounds.Bottom, 600, Easing.Linear),
                    BottomSheetRootLayout.FadeTo(0, 600)
            );

            BottomSheetRootLayout.IsVisible = false;
        }

        private void ImgCloseTapGesture_Tapped(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        private void BottomSheetTapRecognizer_Tapped(object sender, EventArgs e)
        {
            CloseBottomSheetView();
        }

        private void ButtonForgotPassword_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new NavigationPage(new PasswordReset(selectedEnvironment, EntryEmail.Text)));
        }

        private async void ButtonLogin_Clicked(object sender, EventArgs e)
        {
            this.DisplayActivityIndicator(Translations.Translations.LabelLoggingIn);

            bool credentialsOk = await ValidateCredentials();
            if (credentialsOk)
            {
                await this.NavigateToHomeScreen();
            }
            else
            {
                this.HideActivityIndicator();
                this.ShowPasswordError();
            }
        }

        private async Task NavigateToHomeScreen()
        {
            BrireDor.Models.Profile profile = null;
            if (Models.Profile.Current() == null)
            {
                this.DisplayActivityIndicator(Translations.Translations.LabelLoggingIn);
                var profileService = ServiceFactory.GetProfileService(selectedEnvironment.Host);
                RequestResult responseListProfiles = await profileService.GetRequest();
                profile = new BrireDor.Models.Profile();

                this.HideActivityIndicator();

                if (responseListProfiles.StatusCode == HttpStatusCode.Unauthorized)
                {
                    this.DisplayErrorBanner(Translations.Translations.ErrorMessageLoginInvalidCredentials);
                    return;
                }

                if (responseListProfiles.Success() && responseListProfiles.ResultData.GetType() == typeof(BrireDor.Models.Profile))
                    profile = (BrireDor.Models.Profile)responseListProfiles.ResultData;
                else
                {
                    this.DisplayErrorBanner(Translations.Translations.InternalError);
                    return;
                }

                profile.Email = EntryEmail.Text;
                profile.EnvironmenOrganisation = selectedEnvironment.Organisation;
                profile.EnvironmentHost = selectedEnvironment.Host;

                await Database.Instance().Create(profile);

                PushNotificationTokenService pushService = new PushNotificationTokenService();
                await pushService.UpdatePushNotificationToken();

                if (Application.Current.Properties.ContainsKey("PrevUserID"))
                {
                    if (Application.Current.Properties["PrevUserID"].ToString() != profile.ID)
                    {
                        await Database.Instance().DeleteAllPortfolioAsync();
                    }

                }

                Application.Current.Properties["PrevUserID"] = profile.ID;
                await Application.Current.SavePropertiesAsync();
            }

            (Application.Current as App).Login(Models.Profile.Current());
        }

        private async Task<bool> ValidateCredentials()
        {
            var loginService = ServiceFactory.GetLoginService(selectedEnvironment.Host);
            var model = new { email = this.EntryEmail.Text, password = this.EntryPassword.Text };

            RequestResult response = await loginService.PostRequest(model);
            var responseData = (JObject)response.ResultData;

            if (responseData != null && responseData.ContainsKey("token"))
            {
                string token = (string) responseData.GetValue("token");
                return await this.ValidateWith2Fa(token);
            }
            else
            {
                return response.Success();
            }
        }

        private async Task<bool> ValidateWith2Fa(string token)
        {
            PromptResult popupResult = await UserDialogs.Instance.PromptAsync(Translations.Translations.Login2faDescription, null, null, null, "");

            if (!popupResult.Ok)
            {
                return false;
            }

            var validate2faService = ServiceFactory.GetLogin2FaValidateService(selectedEnvironment.Host);
            var twoFaModel = new { token, code = popupResult.Value };
            RequestResult validate2faResponse = await validate2faService.PostRequest(twoFaModel);
            return validate2faResponse.Success() || await this.DisplayAlert("2FA Login", Translations.Translations.Login2faError, Translations.Translations.common_retry, Translations.Translations.common_cancel) && await this.ValidateWith2Fa(token);
        }

        private void NextButton_Tapped(object sender, EventArgs e)
        {
            if (string.Equals(BindableProperties.GetTag(NextButton), "Enabled"))
                FetchEmailEnvironments(false);
        }

        private void EnableNextButton()
        {
            BindableProperties.SetTag(NextButton, "Enabled");
            NextButton.BackgroundColor = (Color)Application.Current.Resources["ColorPrimary"];
        }

        private void DisableNextButton()
        {
            BindableProperties.SetTag(NextButton, "Disabled");
            NextButton.BackgroundColor = (Color)Application.Current.Resources["DisabledButtonColor"];
        }
    }
}
