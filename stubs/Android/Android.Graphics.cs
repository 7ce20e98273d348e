// Stand-in for Mono.Android's Android.Graphics and Android.Graphics.Drawables: plain holders; a canvas keeps only the texts drawn on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content.Res;

namespace Android.Graphics
{
    public partial struct Color
    {
        readonly int argb;

        public Color(int argb) { this.argb = argb; }
        public Color(int r, int g, int b, int a) { argb = (a << 24) | (r << 16) | (g << 8) | b; }

        public static implicit operator int(Color color) => color.argb;
    }

    public partial class Bitmap : Java.Lang.Object
    {
        public partial class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();
        }

        internal Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
        public int ByteCount => Width * Height * 4;

        /// <summary>
        /// The config is ignored and only the size is kept, with no pixels; Android allocates the
        /// pixel buffer in the given config.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);
    }

    // Decodes only the image size (PNG, JPEG, GIF headers), as a plain holder needs nothing more.
    public partial class BitmapFactory : Java.Lang.Object
    {
        public partial class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => Decode(data.Skip(offset).Take(length).ToArray(), null);

        public static Bitmap DecodeFile(string pathName, Options opts) => File.Exists(pathName) ? Decode(File.ReadAllBytes(pathName), opts) : null;

        public static Bitmap DecodeResource(Resources res, int id)
        {
            using (var stream = Resources.Open("drawable", Resources.Name("Drawable", id), out var extension))
            {
                if (stream == null || extension == "xml")
                    return null;
                var bytes = new MemoryStream();
                stream.CopyTo(bytes);
                return Decode(bytes.ToArray(), null);
            }
        }

        static Bitmap Decode(byte[] data, Options opts)
        {
            if (!TryGetSize(data, out var width, out var height))
                return null;
            // The sample size divides the size as given, so 3 turns a 300-pixel width into 100;
            // Android first rounds it down to a power of two, here 2.
            var sample = Math.Max(1, opts?.InSampleSize ?? 1);
            if (opts != null)
            {
                opts.OutWidth = width / sample;
                opts.OutHeight = height / sample;
                if (opts.InJustDecodeBounds)
                    return null;
            }
            return new Bitmap(width / sample, height / sample);
        }

        static int BigEndian(byte[] d, int i, int n)
        {
            var v = 0;
            for (var k = 0; k < n; k++)
                v = (v << 8) | d[i + k];
            return v;
        }

        static bool TryGetSize(byte[] d, out int width, out int height)
        {
            width = height = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                width = BigEndian(d, 16, 4);
                height = BigEndian(d, 20, 4);
            }
            else if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
            {
                width = d[6] | (d[7] << 8);
                height = d[8] | (d[9] << 8);
            }
            else if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                for (var i = 2; i + 9 < d.Length && d[i] == 0xFF; i += 2 + BigEndian(d, i + 2, 2))
                {
                    var marker = d[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = BigEndian(d, i + 5, 2);
                        width = BigEndian(d, i + 7, 2);
                        break;
                    }
                }
            }
            // Images other than PNG, GIF or JPEG give null here, while Android also decodes
            // formats such as WebP and BMP.
            return width > 0 && height > 0;
        }
    }

    public partial class Paint : Java.Lang.Object
    {
        public float TextSize { get; set; }
    }

    public partial class Rect : Java.Lang.Object
    {
        /// <summary>
        /// The coordinates are dropped here, as in RectF below; Android's rects keep them in their
        /// left, top, right and bottom fields.
        /// </summary>
        public Rect(int left, int top, int right, int bottom) { }
    }

    public partial class RectF : Java.Lang.Object
    {
        public RectF(float left, float top, float right, float bottom) { }
    }

    public partial class Path : Java.Lang.Object
    {
        public enum Direction
        {
            Cw,
            Ccw,
        }

        public void AddCircle(float x, float y, float radius, Direction dir) { }
        public void AddRoundRect(RectF rect, float[] radii, Direction dir) { }
    }

    public partial class Canvas : Java.Lang.Object
    {
        readonly Stack<(float X, float Y)> saved = new Stack<(float X, float Y)>();
        float x, y;

        public Canvas() { }
        /// <summary>
        /// The bitmap is ignored, so drawing never changes its pixels, whereas Android's canvas
        /// draws into it.
        /// </summary>
        public Canvas(Bitmap bitmap) { }

        // Stand-in: the texts drawn, each at its baseline's start from the canvas's top left, with its size.
        internal List<(float X, float Y, float Size, string Text)> Texts { get; } = new List<(float X, float Y, float Size, string Text)>();

        public int Save()
        {
            saved.Push((x, y));
            return saved.Count;
        }

        public void Restore() => (x, y) = saved.Pop();
        public void Translate(float dx, float dy) { x += dx; y += dy; }
        public void DrawText(string text, float x, float y, Paint paint) => Texts.Add((this.x + x, this.y + y, paint.TextSize, text));
        /// <summary>
        /// Nothing is clipped here and the result is always true; Android narrows the clip and
        /// tells whether it is still non-empty.
        /// </summary>
        public bool ClipPath(Path path) => true;
        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) { }
    }

    public partial class Outline : Java.Lang.Object
    {
        public float Alpha { get; set; }

        public void SetRoundRect(int left, int top, int right, int bottom, float radius) { }
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
    }

    public partial class Typeface : Java.Lang.Object
    {
        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface();
    }

    public partial class PorterDuff : Java.Lang.Object
    {
        public enum Mode
        {
            Src,
            SrcIn,
            SrcOver,
            Multiply,
        }
    }
}

namespace Android.Graphics.Drawables
{
    public partial class Drawable : Java.Lang.Object
    {
        public Drawable Mutate() => this;
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }

        // Builds a drawable from the app's resources: <shape>, <layer-list>, <clip>, a colour, or an image file.
        internal static Drawable Load(int id)
        {
            var name = Resources.Name("Drawable", id);
            using (var stream = Resources.Open("drawable", name, out var extension))
            {
                if (stream == null)
                    throw new Resources.NotFoundException("drawable/" + name);
                if (extension != "xml")
                {
                    var bytes = new MemoryStream();
                    stream.CopyTo(bytes);
                    return new BitmapDrawable(BitmapFactory.DecodeByteArray(bytes.ToArray(), 0, (int)bytes.Length));
                }
                return FromXml(XDocument.Load(stream).Root);
            }
        }

        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        internal static Drawable FromReference(string value)
        {
            if (value.StartsWith("@drawable/"))
                return Load(Resources.Id("Drawable", value.Substring(10)));
            if (value.StartsWith("#") || value.StartsWith("@color/") || value.StartsWith("@android:color/"))
                return new ColorDrawable(new Color(Resources.ParseColor(value)));
            return null;
        }

        static Drawable FromXml(XElement element)
        {
            var reference = (string)element.Attribute(AndroidNs + "drawable");
            if (reference != null)
                return FromReference(reference);
            switch (element.Name.LocalName)
            {
                case "shape":
                    // The shape's children, such as its solid colour and corners, are not read
                    // here; Android applies them.
                    return new GradientDrawable();
                case "layer-list":
                    return new LayerDrawable(element.Elements("item").Select(item =>
                        (LayerId((string)item.Attribute(AndroidNs + "id")), FromXml(item.Elements().FirstOrDefault() ?? item))).ToList());
                case "clip":
                    return new ClipDrawable(element.Elements().Select(FromXml).FirstOrDefault());
                default:
                    // Other roots, such as a selector or vector, give a base Drawable here, where
                    // Android builds the matching drawable type.
                    return new Drawable();
            }
        }

        static int LayerId(string value)
        {
            if (value == null)
                return -1;
            var name = value.Substring(value.IndexOf('/') + 1);
            if (value.StartsWith("@android:id/"))
                return (int)typeof(Android.Resource.Id).GetField(char.ToUpperInvariant(name[0]) + name.Substring(1)).GetValue(null);
            return Resources.Id("Id", name);
        }
    }

    public partial class GradientDrawable : Drawable
    {
        public void SetColor(int argb) { }
        public void SetColor(ColorStateList colorStateList) { }
        public void SetCornerRadii(float[] radii) { }
        public void SetStroke(int width, int color) { }
    }

    public partial class LayerDrawable : Drawable
    {
        readonly List<(int Id, Drawable Drawable)> layers;

        internal LayerDrawable(List<(int, Drawable)> layers) { this.layers = layers; }

        public Drawable FindDrawableByLayerId(int id) => layers.FirstOrDefault(l => l.Id == id).Drawable;
    }

    public partial class ClipDrawable : Drawable
    {
        internal ClipDrawable(Drawable drawable) { }
    }

    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { }
    }

    public partial class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { }
    }
}

namespace Android
{
    // The framework's own resource ids (android.R).
    public static partial class Resource
    {
        public static partial class Color
        {
            public const int Transparent = 17170445;
        }

        public static partial class Id
        {
            public const int Background = 16908288;
            public const int Progress = 16908301;
        }
    }
}
