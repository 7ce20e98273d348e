using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace BrireDor.Droid.UI
{
    // A FrameLayout whose drawing is clipped to rounded corners (the PDF pages' overview tiles).
    public class PdfRoundCornerFrameLayout : FrameLayout
    {
        public float TopLeftRadius { get; set; }
        public float TopRightRadius { get; set; }
        public float BottomLeftRadius { get; set; }
        public float BottomRightRadius { get; set; }

        public PdfRoundCornerFrameLayout(Context context) : base(context) { }

        public PdfRoundCornerFrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public override void Draw(Canvas canvas)
        {
            // Rebuilt on every draw so the clip follows size and radius changes.
            var path = new Path();
            // Radii go as x,y pairs clockwise from top-left: TL, TR, BR, BL. Unset radii are 0,
            // giving square corners.
            path.AddRoundRect(new RectF(0, 0, Width, Height), new[] { TopLeftRadius, TopLeftRadius, TopRightRadius, TopRightRadius, BottomRightRadius, BottomRightRadius, BottomLeftRadius, BottomLeftRadius }, Path.Direction.Cw);
            // Clipping before base.Draw also clips the children, not just the background.
            canvas.ClipPath(path);
            base.Draw(canvas);
        }
    }
}
