/*
 * Contract with a single call that hides the keyboard.
 */
namespace BrireDor.Services.DependencyServices
{
    public interface IKeyboardHelper
    {
        void HideKeyboard();
    }
}
