// Stand-in for the Xamarin.Forms value types and enums: Color, Thickness, GridLength, LayoutOptions, Rectangle, Point, Easing, Keyboard.
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    public enum GridUnitType { Absolute, Star, Auto }
    public enum StackOrientation { Vertical, Horizontal }
    public enum ScrollOrientation { Vertical, Horizontal, Both, Neither }
    public enum ScrollToPosition { MakeVisible, Start, Center, End }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum TextAlignment { Start, Center, End }
    [Flags] public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }
    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }
    public enum SeparatorVisibility { Default, None }
    public enum LayoutAlignment { Start, Center, End, Fill }
    [Flags] public enum AbsoluteLayoutFlags { None = 0, XProportional = 1, YProportional = 2, WidthProportional = 4, HeightProportional = 8, PositionProportional = 3, SizeProportional = 12, All = 15 }
    public enum ConstraintType { RelativeToParent, RelativeToView, Constant }

    public partial struct Color
    {
        readonly bool _isSet;

        public Color(double r, double g, double b, double a)
        {
            R = Clamp(r); G = Clamp(g); B = Clamp(b); A = Clamp(a);
            _isSet = true;
        }

        public Color(double r, double g, double b) : this(r, g, b, 1) { }

        static double Clamp(double v) => v < 0 ? 0 : v > 1 ? 1 : v;

        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }

        public static Color Default => default(Color);
        /// <summary>
        /// Only these four named colors exist in this stub, while the library defines the full set
        /// of named web colors.
        /// </summary>
        public static readonly Color Transparent = FromRgba(255, 255, 255, 0);
        public static readonly Color White = FromRgb(255, 255, 255);
        public static readonly Color Gray = FromRgb(128, 128, 128);
        public static readonly Color BlueViolet = FromRgb(138, 43, 226);

        public static Color FromRgb(int r, int g, int b) => FromRgba(r, g, b, 255);
        public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);

        public static Color FromHex(string hex)
        {
            hex = hex.Trim().TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4)
            {
                var s = "";
                foreach (var c in hex) s += new string(c, 2);
                hex = s;
            }
            if (hex.Length == 6) hex = "FF" + hex;
            if (hex.Length != 8) return Default;
            int P(int i) => int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber);
            return FromRgba(P(2), P(4), P(6), P(0));
        }

        public override bool Equals(object obj) => obj is Color c && c._isSet == _isSet && c.R == R && c.G == G && c.B == B && c.A == A;
        public override int GetHashCode() => (R, G, B, A, _isSet).GetHashCode();
        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);
    }

    public partial struct Thickness
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }

        public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);
    }

    public partial struct GridLength
    {
        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }

        public double Value { get; }
        public GridUnitType GridUnitType { get; }

        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
        public static GridLength Star => new GridLength(1, GridUnitType.Star);
        public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);
    }

    public partial struct LayoutOptions
    {
        public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }

        public LayoutAlignment Alignment { get; set; }
        public bool Expands { get; set; }

        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
    }

    public partial struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public partial struct Rectangle
    {
        public Rectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Bottom => Y + Height;
        public Point Center => new Point(X + Width / 2, Y + Height / 2);
    }

    public partial class Easing
    {
        readonly Func<double, double> _easingFunc;

        public Easing(Func<double, double> easingFunc) { _easingFunc = easingFunc; }

        public double Ease(double v) => _easingFunc(v);

        /// <summary>
        /// Only five curves exist here, while the library also has others such as SinIn, SinOut,
        /// BounceIn and SpringIn.
        /// </summary>
        public static readonly Easing Linear = new Easing(x => x);
        public static readonly Easing CubicIn = new Easing(x => x * x * x);
        public static readonly Easing CubicOut = new Easing(x => Math.Pow(x - 1.0, 3.0) + 1.0);
        public static readonly Easing BounceOut = new Easing(x => x < 1 / 2.75 ? 7.5625 * x * x : x < 2 / 2.75 ? 7.5625 * (x -= 1.5 / 2.75) * x + .75
            : x < 2.5 / 2.75 ? 7.5625 * (x -= 2.25 / 2.75) * x + .9375 : 7.5625 * (x -= 2.625 / 2.75) * x + .984375);
        public static readonly Easing SpringOut = new Easing(x => (x - 1) * (x - 1) * ((1.70158 + 1) * (x - 1) + 1.70158) + 1);
    }

    public partial class Keyboard
    {
        readonly string _name;
        internal Keyboard(string name) { _name = name; }

        /// <summary>
        /// Only Default and Email exist here, while the library also offers Chat, Numeric, Plain,
        /// Telephone, Text and Url keyboards.
        /// </summary>
        public static Keyboard Default { get; } = new Keyboard("Default");
        public static Keyboard Email { get; } = new Keyboard("Email");
        public override string ToString() => _name;
    }
}
