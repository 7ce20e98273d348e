/*
 * An empty subclass of the Xamarin.Forms ViewCell that adds no members.
 */
using Xamarin.Forms;

namespace BrireDor.UI
{
    public class CustomViewCell : ViewCell
    {
    }
}
