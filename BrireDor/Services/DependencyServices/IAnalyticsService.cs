/*
 * Contract for recording a screen view, identified by its screen name.
 */
namespace BrireDor.Services.DependencyServices
{
    public interface IAnalyticsService
    {
        void TrackScreenView(string screenName);
    }
}
