// Stand-in for Mono.Android's Android.Views and Android.Widget: a plain view tree, built by LayoutInflater from the app's layout XML.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum OverScrollMode
    {
        Always = 0,
        IfContentScrolls = 1,
        Never = 2,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        LayoutNoLimits = 0x200,
        Fullscreen = 0x400,
        DrawsSystemBarBackgrounds = int.MinValue,
    }

    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0,
        StateAlwaysHidden = 3,
        AdjustResize = 16,
    }

    public partial class Window : Java.Lang.Object
    {
        public Window(Context context) { DecorView = new View(context); }

        public View DecorView { get; }

        /// <summary>
        /// These four calls do nothing here, so flags, status bar colour and soft input mode leave
        /// no trace; on Android they change the window.
        /// </summary>
        public void AddFlags(WindowManagerFlags flags) { }
        public void ClearFlags(WindowManagerFlags flags) { }
        public void SetStatusBarColor(Color color) { }
        public void SetSoftInputMode(SoftInput mode) { }
    }

    public partial interface IViewParent
    {
    }

    public abstract partial class ViewOutlineProvider : Java.Lang.Object
    {
        public abstract void GetOutline(View view, Outline outline);
    }

    public partial class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }

        public Context Context { get; }
        public int Id { get; set; }
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Drawable Background { get; set; }
        public ViewStates Visibility { get; set; }
        public float Elevation { get; set; }
        public ViewOutlineProvider OutlineProvider { get; set; }
        public bool ClipToOutline { get; set; }
        public OverScrollMode OverScrollMode { get; set; }
        public bool VerticalScrollBarEnabled { get; set; } = true;
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        // Stand-in: no window server, so no token.
        public Android.OS.IBinder WindowToken => null;

        public void SetBackground(Drawable background) => Background = background;
        public void SetBackgroundResource(int resid) => Background = Drawable.Load(resid);

        /// <summary>
        /// Padding, scrolling and measuring are ignored here: no measured size is kept, and only
        /// Layout sets Left, Top, Width and Height.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom) { }
        public void ScrollTo(int x, int y) { }
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { }

        public virtual void Layout(int l, int t, int r, int b)
        {
            Left = l;
            Top = t;
            Width = r - l;
            Height = b - t;
        }

        // Stand-in: the height the view takes at this width when its height wraps its content.
        internal virtual int ContentHeight(int width) => 0;

        public virtual void Draw(Canvas canvas) { }

        public T FindViewById<T>(int id) where T : View => FindViewTraversal(id) as T;

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        // Stand-in: applies the layout XML attributes that the stand-in understands.
        internal virtual void Apply(XElement element)
        {
            var id = Attr(element, "id");
            if (id != null && id.Contains("/"))
                Id = Resources.Id("Id", id.Substring(id.IndexOf('/') + 1));
            var background = Attr(element, "background");
            if (background != null)
                Background = Drawable.FromReference(background);
            var visibility = Attr(element, "visibility");
            if (visibility != null)
                Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), visibility, true);
        }

        internal static string Attr(XElement element, string name) => (string)element.Attribute(Drawable.AndroidNs + name);
    }

    public partial class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SetClipToPadding(bool clipToPadding) { }
        public void SetClipChildren(bool clipChildren) { }

        public void AddView(View child)
        {
            children.Add(child);
            child.Parent = this;
        }

        // Stand-in: a FrameLayout lays its children over each other, other groups one below the other (a RelativeLayout's
        // rules and a horizontal row are not read); a gone child takes no place.
        public override void Layout(int l, int t, int r, int b)
        {
            base.Layout(l, t, r, b);
            var top = 0;
            foreach (var child in children.Where(c => c.Visibility != ViewStates.Gone))
            {
                var width = Size(child.LayoutParameters?.Width, r - l);
                var height = HeightOf(child, width, b - t);
                child.Layout(0, top, width, top + height);
                if (!(this is Android.Widget.FrameLayout))
                    top += height;
            }
        }

        internal override int ContentHeight(int width)
        {
            var heights = children.Where(c => c.Visibility != ViewStates.Gone).Select(c => HeightOf(c, Size(c.LayoutParameters?.Width, width), 0)).DefaultIfEmpty(0);
            return this is Android.Widget.FrameLayout ? heights.Max() : heights.Sum();
        }

        static int HeightOf(View child, int width, int parent) =>
            child.LayoutParameters?.Height == LayoutParams.WrapContent ? child.ContentHeight(width) : Size(child.LayoutParameters?.Height, parent);

        /// <summary>
        /// An exact size is capped at the parent's size here, and a negative request (MatchParent,
        /// or a WrapContent not handled by HeightOf) takes the whole parent; Android gives a child
        /// its exact size even past the parent's edge. For example, a 900 px child in a 720 px
        /// group gets 720.
        /// </summary>
        static int Size(int? requested, int parent) => requested == null || requested < 0 ? parent : Math.Min(requested.Value, parent);

        // Draws the visible children, each at its laid-out place.
        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);
            foreach (var child in children.Where(c => c.Visibility == ViewStates.Visible))
            {
                canvas.Save();
                canvas.Translate(child.Left, child.Top);
                child.Draw(canvas);
                canvas.Restore();
            }
        }

        internal override View FindViewTraversal(int id) =>
            base.FindViewTraversal(id) ?? children.Select(c => c.FindViewTraversal(id)).FirstOrDefault(v => v != null);

        internal virtual LayoutParams GenerateLayoutParams(XElement element) => new LayoutParams(Dimension(element, "layout_width"), Dimension(element, "layout_height"));

        internal static int Dimension(XElement element, string name)
        {
            var value = Attr(element, name);
            // A missing size is read as WrapContent here, where Android's inflater throws for a
            // missing layout_width or layout_height.
            if (value == null || value == "wrap_content")
                return LayoutParams.WrapContent;
            if (value == "match_parent" || value == "fill_parent")
                return LayoutParams.MatchParent;
            // Only the leading number is read. A px value is taken as is, and every other unit, sp
            // included, is multiplied by the density as dp is, so 10sp at density 2 gives 20. A
            // reference such as @dimen/... has no leading digit and gives WrapContent, where
            // Android resolves it.
            var number = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray());
            return number.Length == 0 ? LayoutParams.WrapContent : (int)(float.Parse(number, System.Globalization.CultureInfo.InvariantCulture) * (value.EndsWith("px") ? 1 : Resources.App.DisplayMetrics.Density));
        }

        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public partial class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;

        LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root)
        {
            var name = Resources.Name("Layout", resource);
            using (var stream = Resources.Open("layout", name, out _))
            {
                if (stream == null)
                    throw new Resources.NotFoundException("layout/" + name);
                var view = Create(XDocument.Load(stream).Root);
                if (root != null)
                    root.AddView(view);
                return root ?? view;
            }
        }

        View Create(XElement element)
        {
            var type = ViewType(element.Name.LocalName == "view" ? (string)element.Attribute("class") : element.Name.LocalName, element.HasElements);
            var attrs = new AttributeSet();
            var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            var view = (View)(ctor != null ? ctor.Invoke(new object[] { context, attrs }) : Activator.CreateInstance(type, context));
            view.Apply(element);
            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                {
                    var childView = Create(child);
                    childView.LayoutParameters = group.GenerateLayoutParams(child);
                    group.AddView(childView);
                }
            return view;
        }

        // "TextView" is a framework class, "my.pkg.MyView" one of the app's; unknown classes become plain views or groups.
        static Type ViewType(string name, bool hasChildren)
        {
            var fallback = hasChildren ? typeof(ViewGroup) : typeof(View);
            if (name.Contains("."))
                return Context.AppAssembly?.GetType(name, false, true)
                    ?? Context.AppAssembly?.GetTypes().FirstOrDefault(t => t.FullName.Equals(name, StringComparison.OrdinalIgnoreCase) || name.EndsWith("." + t.Name, StringComparison.OrdinalIgnoreCase) && typeof(View).IsAssignableFrom(t))
                    ?? typeof(View).Assembly.GetTypes().FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && name.EndsWith("." + t.Name))
                    ?? fallback;
            return typeof(View).Assembly.GetType("Android.Widget." + name) ?? typeof(View).Assembly.GetType("Android.Views." + name)
                ?? fallback;
        }

        sealed class AttributeSet : IAttributeSet
        {
        }
    }
}
