/*
 * Contract returning safe-area insets as a Xamarin.Forms Thickness.
 */
using Xamarin.Forms;

namespace BrireDor.UI
{
    public interface ISafeAreaInsets
    {
        Thickness Insets();
    }
}
