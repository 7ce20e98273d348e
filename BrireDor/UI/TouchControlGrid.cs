/*
 * A Grid subclass with only an empty constructor, adding no behavior.
 */
using Xamarin.Forms;

namespace BrireDor.UI
{
    public class TouchControlGrid : Grid
    {
        public TouchControlGrid()
        {
        }
    }
}
