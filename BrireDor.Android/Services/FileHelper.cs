using System.IO;
using Android.Content;
using Android.Support.V4.Content;
using BrireDor.Droid.Services;
using BrireDor.Helpers;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Dependency(typeof(FileHelper))]
namespace BrireDor.Droid.Services
{
    /// <summary>
    /// Implements both IFileHelper interfaces, so a single registered dependency serves either
    /// lookup.
    /// </summary>
    public class FileHelper : BrireDor.Storage.IFileHelper, BrireDor.Services.DependencyServices.IFileHelper
    {
        public string GetLocalFilePath(string filename)
        {
            // Paths are built under the app's private files directory.
            return Path.Combine(GetLocalFolderPath(), filename);
        }

        public string GetLocalFolderPath()
        {
            return Application.Context.FilesDir.AbsolutePath;
        }

        public string GetStandardImagesAttachmentFolder()
        {
            var folder = Path.Combine(GetLocalFolderPath(), GlobalConstants.BRIREDOR_PORTFOLIO_Standard_Images_FOLDER);
            // The images are copied from assets only when the folder is missing. An existing
            // folder is returned as it is, without checking its files.
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
                foreach (var image in GlobalHelpers.GetStandardPortfolioImages())
                {
                    using (var asset = Application.Context.Assets.Open(image))
                    using (var file = File.Create(Path.Combine(folder, image)))
                    {
                        asset.CopyTo(file);
                    }
                }
            }
            return folder;
        }

        public void DeleteStandardImageFiles()
        {
            var folder = Path.Combine(GetLocalFolderPath(), GlobalConstants.BRIREDOR_PORTFOLIO_Standard_Images_FOLDER);
            if (Directory.Exists(folder))
            {
                // Recursive delete; the next GetStandardImagesAttachmentFolder call copies the
                // images again.
                Directory.Delete(folder, true);
            }
        }

        public void DeleteFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        public void ShareFile(string filePath, string title)
        {
            // The authority must match a FileProvider declared for the app, or GetUriForFile
            // throws.
            var uri = FileProvider.GetUriForFile(Application.Context, "com.briredor.feedbackapp.fileprovider", new Java.IO.File(filePath));
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("application/pdf");
            intent.PutExtra(Intent.ExtraStream, uri);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            var chooser = Intent.CreateChooser(intent, title);
            // NewTask is required when starting an activity from the application context. The read
            // grant lets the chosen app open the content URI.
            chooser.AddFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask);
            Application.Context.StartActivity(chooser);
        }
    }
}
