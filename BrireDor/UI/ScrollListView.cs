/*
 * A ListView subclass with only an empty constructor, adding no behavior.
 */
using Xamarin.Forms;

namespace BrireDor.UI
{
    public class ScrollListView : ListView
    {
        public ScrollListView()
        {
        }
    }
}
