/*
 * Shows one portfolio entry with its text, date, optional header and photo, and lets the user
 * attach, replace or delete the photo or remove the entry. The constructor keeps the item, a
 * removal callback and a caller-owned dictionary of image paths keyed by item ID, then fills the
 * views. Camera and gallery capture both end in HandleFile, which writes the new path to the item,
 * the preview and the dictionary. DeletePhoto clears those same three places. Changes reach the
 * caller only through the mutated item, the dictionary and the callback.
 */
using System;
using System.Collections.Generic;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using BrireDor.Screens.Portfolio;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms.Xaml;
using BrireDor.Models;
using BrireDor.Helpers;
using BrireDor.Services.DependencyServices;
using Xamarin.Forms;
namespace BrireDor.Screens.Portfolio
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FeedbackComplimentPreviewPage : BasePage
	{

		/// <summary>
		/// Mutated in place, so whoever holds the same item sees the new image path after this page
		/// is popped.
		/// </summary>
		Models.ListViewItem<OverviewItem> listViewItem;
		Action<Models.ListViewItem<OverviewItem>> RemoveTapped;
		/// <summary>
		/// Owned by the caller; holds an entry for an item ID only while that item has a photo
		/// path.
		/// </summary>
		Dictionary<string, string> imagePathList;
		// Pick media will compress image to 40 %
		int imageCompressionRate = 40;
		public FeedbackComplimentPreviewPage(Models.ListViewItem<BrireDor.Models.OverviewItem> listViewItem, Action<Models.ListViewItem<OverviewItem>> removeTapped, Dictionary<string, string> imagePathList)
		{
			InitializeComponent();
			this.listViewItem = listViewItem;
			this.RemoveTapped = removeTapped;
			this.imagePathList = imagePathList;
			BackButton.Clicked += BackButton_Clicked;
			// Runs after InitializeComponent because it writes to the views that call creates.
			SetTheData();
		}


		private void SetTheData()
		{
			ContentLabelView.Text = listViewItem.Subtitle;
			DateLabelView.Text = listViewItem.DateString;
			PickedPhoto.Source = listViewItem.PortfolioImagePath;
			// add image button
			AddImageButton.Text = String.IsNullOrEmpty(listViewItem.PortfolioImagePath) ? Translations.Translations.Label_AddImage : Translations.Translations.Label_EditImage;
			// showing the header only for feedback, with the subject for adhoc feedback and the questionnaire name else
			if (listViewItem.Model is Models.Feedback Model)
			{
				HeaderLabelView.IsVisible = true;
				HeaderLabelView.Text = Model.IsAdHoc ? Model.Subject : Model.Questionnaire.Name;
			}
			else
			{
				HeaderLabelView.IsVisible = false;
			}
		}

		void BackButton_Clicked(System.Object sender, System.EventArgs e) => Navigation.PopAsync();

		async void AddImageButton_Tapped(System.Object sender, System.EventArgs e)
		{
			string takePhotoLabel = Translations.Translations.Label_TakeaPhoto;
			string chooseFromLibrary = Translations.Translations.Lable_Chooselibrary;
			string deletePhoto = Translations.Translations.Label_Deletephoto;
			string cancelLabel = Translations.Translations.LogoutCancel;

			string pickImageAction;
			// The delete option is offered only when the item already has a path, so DeletePhoto
			// is reached only for items with a photo.
			if (string.IsNullOrEmpty(listViewItem.PortfolioImagePath))
			{
				pickImageAction = await DisplayActionSheet(null, cancelLabel, null,
					new string[] { takePhotoLabel, chooseFromLibrary });
			}
			else
			{
				pickImageAction = await DisplayActionSheet(null, cancelLabel, null,
					new string[] { takePhotoLabel, chooseFromLibrary, deletePhoto });
			}

			// Cancel or a dismissed sheet returns a value that matches none of the three labels,
			// so nothing changes.
			if (string.Equals(takePhotoLabel, pickImageAction))
			{
				TakePhoto();
			}
			else if (string.Equals(pickImageAction, chooseFromLibrary))
			{
				PickPhotoFromGallery();
			}
			else if (string.Equals(pickImageAction, deletePhoto))
			{
				DeletePhoto();
			}
		}

		void Remove_Tapped(System.Object sender, System.EventArgs e)
		{
			// The callback runs first, then the page is popped without awaiting.
			RemoveTapped.Invoke(listViewItem);
			Navigation.PopAsync();
		}

		async void TakePhoto()
		{
			var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
			var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

			// Permissions are requested only if either one is missing, and the camera opens only
			// if both end up granted; otherwise the tap has no effect.
			if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
			{
				var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera, Permission.Storage });
				cameraStatus = results[Permission.Camera];
				storageStatus = results[Permission.Storage];
			}

			if (cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted)
			{
				var mediaOptions = new StoreCameraMediaOptions
				{
					Directory = "BrireDorPics",
					Name = $"{DateTime.UtcNow:yyyyMMddHHmmss}.jpg",
					RotateImage = true,
					CompressionQuality = imageCompressionRate
				};
				var file = await CrossMedia.Current.TakePhotoAsync(mediaOptions);
				HandleFile(file);

			}
		}
		async void PickPhotoFromGallery()
		{
			// Unlike TakePhoto, no permission check is made before opening the gallery.
			var pickOptions = new PickMediaOptions { CompressionQuality = imageCompressionRate };
			var file = await CrossMedia.Current.PickPhotoAsync(pickOptions);
			HandleFile(file);

		}

		void HandleFile(MediaFile file)
		{
			// A null file, as when capture or picking is cancelled, leaves the item, preview and
			// dictionary untouched.
			if (file != null)
			{
				string path = file.Path;
				string newLocalFolderPath = DependencyService.Get<IFileHelper>().GetLocalFolderPath();

				// On iOS the stored path drops the local folder prefix plus one separator
				// character: folder "/a/b" and file "/a/b/x.jpg" remove 4 + 1 = 5 characters,
				// leaving "x.jpg".
				if (Device.RuntimePlatform == Device.iOS)
				{
					//Mono it is not able to generate Image path across entire file system so it should be trimmed by '(97)' index
					path = file.Path.Remove(0, newLocalFolderPath.Length + 1);
				}

				// setting the image in the selected page
				listViewItem.PortfolioImagePath = path;

				//setting the image in the preview page
				PickedPhoto.Source = listViewItem.PortfolioImagePath;
				AddImageButton.Text = Translations.Translations.Label_EditImage;
				// Update-or-insert keeps exactly one entry per item ID when the photo is replaced.
				if (imagePathList.ContainsKey(listViewItem.ID))
				{
					imagePathList[listViewItem.ID] = path;
				}
				else
				{
					imagePathList.Add(listViewItem.ID, path);
				}


			}
		}
		private void DeletePhoto()
		{

			// An empty string rather than null, so the IsNullOrEmpty checks in SetTheData and
			// AddImageButton_Tapped treat the item as having no photo.
			listViewItem.PortfolioImagePath = string.Empty;
			// setting the image in the preview page
			PickedPhoto.Source = string.Empty;
			AddImageButton.Text = Translations.Translations.Label_AddImage;
			// The key is removed rather than set to empty, keeping the dictionary limited to items
			// that have a photo.
			if (imagePathList.ContainsKey(listViewItem.ID))
			{
				imagePathList.Remove(listViewItem.ID);
			}
		}
	}
}
