/*
 * Contract for sharing or deleting a file by path, locating local and image-attachment folders,
 * and deleting standard image files.
 */
namespace BrireDor.Services.DependencyServices
{
	public interface IFileHelper
	{
		void ShareFile(string filePath, string title);
        void DeleteFile(string filePath);
        string GetLocalFolderPath();
        string GetStandardImagesAttachmentFolder();
        void DeleteStandardImageFiles();
	}
}
