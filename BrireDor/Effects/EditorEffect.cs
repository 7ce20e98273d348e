/*
 * Routing effect resolved by its ID string that carries a line count and three boolean editor
 * options as plain properties.
 */
using Xamarin.Forms;

namespace BrireDor.Effects
{
    public class EditorEffect : RoutingEffect
    {
        public int LinesCount { get; set; }

        public bool IsToHideKeyBoardView { get; set; }

        public bool IsExpandable { get; set; }

        public bool ShouldScrollToBottom { get; set; }

        public EditorEffect() : base("BrireDor.Effects.EditorEffect")
        {
        }
    }
}
