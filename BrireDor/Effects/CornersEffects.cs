/*
 * Enumerates corner selections; All is explicitly 0, so it is the default value.
 */
using Xamarin.Forms;

namespace BrireDor.Effects
{
    public enum CornersFor
    {
        All = 0,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        TopOnly,
        BottomOnly,
        RightOnly,
        LeftOnly
    }
}
