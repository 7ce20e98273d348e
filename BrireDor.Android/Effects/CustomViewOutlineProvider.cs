/*
 * Supplies the rounded-rectangle outline that ElevationEffect gives a view, so the view's shadow
 * follows rounded corners.
 */
using Android.Views;
using Android.Graphics;

namespace BrireDor.Droid.Effects
{
    public class CustomViewOutlineProvider : ViewOutlineProvider
    {
        public CustomViewOutlineProvider(int radius, float alpha)
        {
            this.radius = radius;
            this.alpha = alpha;
        }
        private int radius;
        private float alpha;
        public override void GetOutline(View view, Outline outline)
        {
            // A zero radius gives a pill shape: a view 48 px tall gets 24 px corners.
            outline.SetRoundRect(0, 0, view.Width, view.Height, radius == 0 ? (view.Height / 2) : radius);
            // A zero alpha falls back to 0.3.
            outline.Alpha = alpha == 0 ? 0.3f : alpha;
        }
    }
}
