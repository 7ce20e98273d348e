/*
 * Contract that maps a file name to a local file path.
 */
namespace BrireDor.Storage
{
	public interface IFileHelper
	{
		string GetLocalFilePath(string filename);
	}
}
