/*
 * Shows and dismisses an OAuth2 login UI, opens an external app, and returns bytes.
 */
using Xamarin.Auth;

namespace BrireDor.Services.DependencyServices
{
	public interface ILinkedInPlatformService
	{
		byte[] GetMemoryStream();

		void ShowLinkedInUI(OAuth2Authenticator auth);

		void DismissUI();

		void OpenExternalApp(string shareId);
	}
}
