/*
 * Contract that asynchronously requests notification permission and yields a bool result.
 */
using System.Threading.Tasks;
namespace BrireDor.Services.DependencyServices
{
    public interface INotificationPermission
    {
        Task<bool> AskForPermission();
    }
}
