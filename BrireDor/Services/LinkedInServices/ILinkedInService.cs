/*
 * Asynchronous contract for LinkedIn authentication, image registration, sending an image to an
 * upload URL and posting it.
 */
using System.Threading.Tasks;
using BrireDor.Models;
using BrireDor.Models.Temp;

namespace BrireDor.Services.LinkedInServices
{
	public interface ILinkedInServices
	{
		Task<ServiceResult<string>> LinkedInAuth();

		Task<UploadImageData> RegisterImage();

		Task<bool> SendImage(string uploadUrl);

		Task<string> PostImagetoLinkedIn();
	}
}
