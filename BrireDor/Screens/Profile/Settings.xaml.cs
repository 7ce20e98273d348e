/*
 * Settings page for the current profile: the constructor fills the avatar, name, email, language
 * label and version label, and wires the logout and back buttons. The tap handlers open the
 * language and notification pages or start an avatar change. Avatar changes go from camera or
 * library through permission checks, then HandleFile turns the picture into base64 and
 * SendImageData uploads it. After a successful upload the avatar is reloaded from the same profile
 * URI with caching off. The profile read once in the constructor is shared by all of these steps.
 */
using Plugin.Media;
using Plugin.Permissions;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using BrireDor.Services;
using BrireDor.Services.DependencyServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrireDor.Models;
using ImageCircle.Forms.Plugin.Abstractions;
using System.IO;
using Plugin.Permissions.Abstractions;

namespace BrireDor.Screens.Profile
{
    public partial class Settings : BasePage
    {
        /// <summary>
        /// Read once in the constructor; its ID addresses the avatar upload, its AvatarURI is
        /// reloaded after upload, and the same instance is handed to the notifications page.
        /// </summary>
        private Models.Profile profile;
        /// <summary>
        /// Passed as CompressionQuality to both the camera and the picker, so both sources are
        /// compressed to the same level on Plugin.Media's 0–100 scale.
        /// </summary>
        private int profilePicCompressionRate = 40;

        public Settings()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), false);

            ButtonLogoff.Clicked += ButtonLogoff_Clicked;
            ButtonBack.Clicked += ButtonBack_Clicked1;

            profile = Models.Profile.Current();
            // Caching is off because the same URI is reused after an upload; a cached copy would
            // keep showing the old picture.
            ProfileAvatar.Source = new UriImageSource()
            {
                Uri = new Uri(profile.AvatarURI),
                CachingEnabled = false
            };
			ProfileName.Text = profile.Name;
			ProfileEmail.Text = profile.Email;

			// A language code other than "en", "nl" or null matches no case and leaves the label
			// with its XAML text.
			switch (profile.Language)
			{
				case "en":
					ValueLanguage.Text = Translations.Translations.locale_en;
					break;
				case "nl":
					ValueLanguage.Text = Translations.Translations.locale_nl;
					break;
				case null:
					ValueLanguage.Text = "";
					break;
			}

			// The version label is only filled when a platform implementation is registered;
			// otherwise it keeps its XAML text.
			var versionNumberProvider = DependencyService.Get<IVersionNumberProvider>();
            if (versionNumberProvider != null)
            {
                LabelVersionNumber.Text = versionNumberProvider.GetAppVersion();
            }
        }

        void ButtonBack_Clicked1(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        protected override void SetStatusBarColor()
        {
            // The result of Get is used directly, so this needs an IStatusBar implementation
            // registered on every platform.
            DependencyService.Get<IStatusBar>().HideStatusBar();
        }

        private void ButtonLogoff_Clicked(object sender, EventArgs e)
        {
            ConfirmLogoff();
        }

        async void ConfirmLogoff()
        {
            // DisplayAlert returns true only for the confirm button, so cancelling leaves the
            // session untouched.
            bool confirm = await DisplayAlert(Translations.Translations.LogoutTitle, Translations.Translations.LogoutMessage, 
                                              Translations.Translations.LogoutConfirm, Translations.Translations.LogoutCancel);
            if (confirm)
            {
                await ((App)App.Current).LogoutAsync();
            }
        }

        async void AddPicture_Tapped(object sender, EventArgs e)
        {           
            string takePhotoLabel = Translations.Translations.Label_TakeaPhoto;
            string chooseFromLibrary = Translations.Translations.Lable_Chooselibrary;
            string deletePhoto = Translations.Translations.Label_Deletephoto;
            // The action sheet returns the text of the tapped button, the cancel label, or null
            // when dismissed, so the choice is matched against the label strings.
            var choice = await DisplayActionSheet(Translations.Translations.Label_ChangeProfilePic, Translations.Translations.LogoutCancel, null, takePhotoLabel, chooseFromLibrary);
          
            if (string.Equals(choice, takePhotoLabel))
            {
                TakePhoto();
            }
            else if (string.Equals(choice, chooseFromLibrary))
            {
                ChooseFromLibrary();
            }
            else if (string.Equals(choice, deletePhoto))
            {
                // An empty string goes through the same upload path as a real picture.
                SendImageData(string.Empty);
            }
        }

        void ChangeLanguage_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ChangeLanguage());
        }

        void NotificationSettings_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new NotificationsSettingsPage(profile));
        }

        async void TakePhoto()
        {
            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

            // If either permission is missing, both are requested together and the returned
            // statuses replace the checked ones. If either is still denied, nothing happens and no
            // message is shown.
            if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera, Permission.Storage });
                cameraStatus = results[Permission.Camera];
                storageStatus = results[Permission.Storage];
            }

            if (cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted)
            {

                var mediaOptions = new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "BrireDorPics",
                    Name = $"{DateTime.UtcNow:yyyyMMddHHmmss}.jpg",
                    RotateImage = true,
                    CompressionQuality = profilePicCompressionRate
                };
                
                // Null when the user cancels the camera; HandleFile ignores a null file.
                var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(mediaOptions);
                HandleFile(file);
            }
        }

        async void ChooseFromLibrary()
        {
            var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (storageStatus != PermissionStatus.Granted)
            {
                // Same check-then-request pattern as TakePhoto, but only storage is needed to pick
                // an existing photo.
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                storageStatus = results[Permission.Storage];
            }
            if (storageStatus == PermissionStatus.Granted)
            {
                var mediaOptions = new Plugin.Media.Abstractions.PickMediaOptions()
                {
                    CompressionQuality = profilePicCompressionRate
                };

                var file = await CrossMedia.Current.PickPhotoAsync(mediaOptions);
                HandleFile(file);
            }
        }

        async void HandleFile(MediaFile file)
        {
            if (file != null)
            {
                byte[] imageData;
                // The file and both streams are disposed before encoding, so the whole image is
                // held only as the byte array.
                using (file)
                using (var stream = file.GetStream())
                using (var memoryStream = new MemoryStream())
                {
                    stream.CopyTo(memoryStream); //copy into your memory-stream
                    imageData = memoryStream.ToArray(); //back to byte[]
                }

                // Base64 grows the data by 4 characters per 3 bytes; for example, a 300,000-byte
                // photo becomes a 400,000-character string.
                var base64image = Convert.ToBase64String(imageData);
                SendImageData(base64image);
            }
        }

        async void SendImageData(string base64image)
        {
            var data = new AvatarData<string>(base64image);

            // The indicator covers only the PUT call and is hidden before the result is examined.
            DisplayActivityIndicator(Translations.Translations.LabelSending);
            RequestResult result = await ServiceFactory.AvatarService(profile.ID).PutRequest(data);
            HideActivityIndicator();

            // Success is judged solely by an empty ErrorMessage, not by a status code.
            if (string.IsNullOrEmpty(result.ErrorMessage))
            {
                ProfileAvatar.Source = new UriImageSource()
                {
                    Uri = new Uri(profile.AvatarURI),
                    CachingEnabled = false
                };
            }
            else
            {
                await DisplayAlert("", result.ErrorMessage, Translations.Translations.LogoutCancel);
            }
        }
    }
}
