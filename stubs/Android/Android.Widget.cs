// Stand-in for Mono.Android's Android.Widget and Android.Text: plain holders of what the app sets.
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class TextView : View
    {
        Java.Lang.ICharSequence textFormatted;

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Text
        {
            get => textFormatted?.ToString() ?? string.Empty;
            set => textFormatted = new Android.Text.SpannableString(value ?? string.Empty);
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get => textFormatted;
            set => textFormatted = value;
        }

        public Android.Text.TextUtils.TruncateAt Ellipsize { get; set; }
        public Android.Text.JustificationMode JustificationMode { get; set; }
        /// <summary>
        /// A fixed 40 here, not tied to the text size; Android derives the line height from the
        /// font's metrics.
        /// </summary>
        public int LineHeight { get; set; } = 40;
        /// <summary>
        /// Counts only the newline-separated parts, so a long line counts as one and an empty text
        /// as one; Android counts the wrapped lines of its layout and gives 0 before layout.
        /// </summary>
        public int LineCount => Text.Split('\n').Length;

        /// <summary>
        /// The typeface and the line limit are ignored here; Android applies both to the text's
        /// layout and height.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style) { }
        public void SetMaxLines(int maxLines) { }

        // Stand-in: the default text size (14sp); an average glyph is taken as half of it wide, a line as 1.2 times it high.
        float TextSize => 14 * Resources.App.DisplayMetrics.Density;

        // The text's lines, its words wrapped to the width.
        System.Collections.Generic.List<string> Lines(int width)
        {
            var perLine = width > 0 ? System.Math.Max(1, (int)(width / (TextSize / 2))) : int.MaxValue;
            var lines = new System.Collections.Generic.List<string>();
            foreach (var paragraph in Text.Split('\n'))
            {
                var line = "";
                foreach (var word in paragraph.Split(' '))
                    if (line.Length > 0 && line.Length + 1 + word.Length > perLine)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                        line = line.Length > 0 ? line + " " + word : word;
                lines.Add(line);
            }
            return lines;
        }

        internal override int ContentHeight(int width) => (int)System.Math.Ceiling(Lines(width).Count * 1.2f * TextSize);

        // Draws its text line by line from its top left.
        public override void Draw(Canvas canvas)
        {
            var paint = new Paint { TextSize = TextSize };
            var lines = Lines(Width);
            for (var i = 0; i < lines.Count; i++)
                if (lines[i].Length > 0)
                    canvas.DrawText(lines[i], 0, (i * 1.2f + 1) * TextSize, paint);
        }

        internal override void Apply(XElement element)
        {
            base.Apply(element);
            var text = Attr(element, "text");
            if (text != null)
                Text = text.StartsWith("@string/") ? Resources.Value("string", text.Substring(8)) : text;
        }
    }

    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Drawable Drawable { get; private set; }

        public void SetImageBitmap(Bitmap bm) => Drawable = new BitmapDrawable(bm);
        public void SetImageResource(int resId) => Drawable = Drawable.Load(resId);
        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;

        /// <summary>
        /// Only the URI's path is read as a local file, so a content URI gives a BitmapDrawable of
        /// null; Android opens such URIs through the content resolver.
        /// </summary>
        public void SetImageURI(Android.Net.Uri uri) => Drawable = new BitmapDrawable(BitmapFactory.DecodeFile(uri.Path, null));
        public void SetColorFilter(Color color) { }
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }

        internal override void Apply(XElement element)
        {
            base.Apply(element);
            var src = Attr(element, "src");
            if (src != null)
                Drawable = Drawable.FromReference(src);
        }
    }

    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal override ViewGroup.LayoutParams GenerateLayoutParams(XElement element) =>
            new LayoutParams(Dimension(element, "layout_width"), Dimension(element, "layout_height"))
            {
                Weight = float.TryParse(Attr(element, "layout_weight"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var weight) ? weight : 0,
            };

        public new partial class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }

            public float Weight { get; set; }
        }
    }

    public partial class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class AbsListView : ViewGroup
    {
        public AbsListView(Context context) : base(context) { }

        public void SetSelector(int resID) { }
    }

    public partial class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
    }

    public partial class SeekBar : View
    {
        public SeekBar(Context context) : base(context) { }

        public Drawable ProgressDrawable { get; set; }
        public int ThumbOffset { get; set; }

        public void SetThumb(Drawable thumb) { }
    }
}

namespace Android.Text
{
    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
    }

    public enum JustificationMode
    {
        None = 0,
        InterWord = 1,
    }

    public static partial class TextUtils
    {
        public enum TruncateAt
        {
            Start,
            Middle,
            End,
        }
    }

    public partial class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence
    {
        readonly string text;

        public SpannableString(string source) { text = source; }

        /// <summary>
        /// Spans are dropped, so only the characters remain; Android keeps each span on its range.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) { }

        public override string ToString() => text;
    }
}

namespace Android.Text.Style
{
    public partial class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(int color) { }
    }
}
