/*
 * Chooses vertical or horizontal gradients; Vertical is the zero default.
 */
namespace BrireDor.UI
{
    public enum GradientOrientation
    {
        Vertical,
        Horizontal
    }
}
