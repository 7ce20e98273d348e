using System.Threading.Tasks;
using BrireDor.Droid.Services;
using BrireDor.Services.DependencyServices;
using Xamarin.Forms;

[assembly: Dependency(typeof(NotificationPermission))]
namespace BrireDor.Droid.Services
{
    // Android (before 13) grants notifications at install: there is nothing to ask.
    public class NotificationPermission : INotificationPermission
    {
        public Task<bool> AskForPermission()
        {
            // Completes at once with true, so callers never wait and never see a refusal.
            return Task.FromResult(true);
        }
    }
}
