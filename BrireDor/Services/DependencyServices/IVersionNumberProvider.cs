/*
 * Contract returning the app's version and build as strings.
 */
namespace BrireDor.Services.DependencyServices
{
    public interface IVersionNumberProvider
    {
        string GetAppVersion();

        string GetAppBuild();
    }
}
