/*
 * Contract to color, hide or make transparent the status bar.
 */
using Xamarin.Forms;

namespace BrireDor.Services.DependencyServices
{
    public interface IStatusBar
    {
        void SetStatusBar(Color color);

        void HideStatusBar();

        void SetTransperentStatusBar();
    }
}
