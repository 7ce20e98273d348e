// Stand-in for the Xamarin.Forms layouts (no layout maths): children lists, attached properties, content views, control templates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public abstract partial class Layout : View
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), default(Thickness));
        public static readonly BindableProperty IsClippedToBoundsProperty = BindableProperty.Create(nameof(IsClippedToBounds), typeof(bool), typeof(Layout), false);

        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public bool IsClippedToBounds { get => (bool)GetValue(IsClippedToBoundsProperty); set => SetValue(IsClippedToBoundsProperty, value); }
        public IReadOnlyList<Element> Children => LogicalChildren.ToList();

        /// <summary>
        /// ForceLayout does nothing in this stub, whereas Xamarin.Forms lays the children out again
        /// at the layout's current size.
        /// </summary>
        public void ForceLayout() { }
    }

    [ContentProperty("Children")]
    public abstract partial class Layout<T> : Layout where T : View
    {
        ElementCollection<T> _children;

        public new IList<T> Children => _children ?? (_children = CreateChildren());

        internal virtual ElementCollection<T> CreateChildren() => new ElementCollection<T>(this);
    }

    public partial class ElementCollection<T> : IList<T> where T : View
    {
        readonly List<T> _list = new List<T>();
        readonly Layout<T> _owner;

        internal ElementCollection(Layout<T> owner) { _owner = owner; }

        public T this[int index]
        {
            get => _list[index];
            set { RemoveAt(index); Insert(index, value); }
        }

        public int Count => _list.Count;
        public bool IsReadOnly => false;

        public void Add(T item) => Insert(_list.Count, item);

        public void Insert(int index, T item)
        {
            _list.Insert(index, item);
            _owner.AddLogicalChild(item);
        }

        public bool Remove(T item)
        {
            if (!_list.Remove(item)) return false;
            _owner.RemoveLogicalChild(item);
            return true;
        }

        public void RemoveAt(int index) => Remove(_list[index]);

        public void Clear()
        {
            foreach (var item in _list.ToList()) Remove(item);
        }

        public bool Contains(T item) => _list.Contains(item);
        public int IndexOf(T item) => _list.IndexOf(item);
        public void CopyTo(T[] array, int arrayIndex) => _list.CopyTo(array, arrayIndex);
        public IEnumerator<T> GetEnumerator() => _list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class StackLayout : Layout<View>
    {
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical);
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(StackLayout), 6d);

        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }
    }

    public partial interface IGridList<T> : IList<T> where T : View
    {
        void Add(View view, int left, int top);
        void Add(View view, int left, int right, int top, int bottom);
    }

    public partial class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(Grid), 6d);
        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(Grid), 6d);

        public new IGridList<View> Children => (IGridList<View>)base.Children;
        internal override ElementCollection<View> CreateChildren() => new GridElementCollection(this);

        public RowDefinitionCollection RowDefinitions { get; set; } = new RowDefinitionCollection();
        public ColumnDefinitionCollection ColumnDefinitions { get; set; } = new ColumnDefinitionCollection();
        public double RowSpacing { get => (double)GetValue(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }
        public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }

        public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);
        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);

        sealed class GridElementCollection : ElementCollection<View>, IGridList<View>
        {
            internal GridElementCollection(Grid owner) : base(owner) { }

            public void Add(View view, int left, int top) => Add(view, left, left + 1, top, top + 1);

            /// <summary>
            /// In this stub the arguments are not checked. Xamarin.Forms throws
            /// ArgumentOutOfRangeException when left or top is negative, or when right is not
            /// greater than left or bottom not greater than top. Here such input is stored as is,
            /// giving zero or negative spans.
            /// </summary>
            public void Add(View view, int left, int right, int top, int bottom)
            {
                SetColumn(view, left);
                SetRow(view, top);
                SetColumnSpan(view, right - left);
                SetRowSpan(view, bottom - top);
                Add(view);
            }
        }
    }

    public partial class DefinitionCollection<T> : IList<T> where T : BindableObject
    {
        readonly List<T> _list = new List<T>();
        public T this[int index] { get => _list[index]; set => _list[index] = value; }
        public int Count => _list.Count;
        public bool IsReadOnly => false;
        public void Add(T item) => _list.Add(item);
        public void Clear() => _list.Clear();
        public bool Contains(T item) => _list.Contains(item);
        public void CopyTo(T[] array, int arrayIndex) => _list.CopyTo(array, arrayIndex);
        public int IndexOf(T item) => _list.IndexOf(item);
        public void Insert(int index, T item) => _list.Insert(index, item);
        public bool Remove(T item) => _list.Remove(item);
        public void RemoveAt(int index) => _list.RemoveAt(index);
        public IEnumerator<T> GetEnumerator() => _list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed partial class RowDefinitionCollection : DefinitionCollection<RowDefinition> { }
    public sealed partial class ColumnDefinitionCollection : DefinitionCollection<ColumnDefinition> { }

    public sealed partial class RowDefinition : BindableObject
    {
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(GridLength), typeof(RowDefinition), GridLength.Star);
        public GridLength Height { get => (GridLength)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
    }

    public sealed partial class ColumnDefinition : BindableObject
    {
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(ColumnDefinition), GridLength.Star);
        public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
    }

    public partial class AbsoluteLayout : Layout<View>
    {
        public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout), new Rectangle(0, 0, -1, -1));
        public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout), AbsoluteLayoutFlags.None);

        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);
        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);
    }

    public partial class RelativeLayout : Layout<View>
    {
        public static readonly BindableProperty XConstraintProperty = BindableProperty.CreateAttached("XConstraint", typeof(Constraint), typeof(RelativeLayout), null);
        public static readonly BindableProperty YConstraintProperty = BindableProperty.CreateAttached("YConstraint", typeof(Constraint), typeof(RelativeLayout), null);
        public static readonly BindableProperty WidthConstraintProperty = BindableProperty.CreateAttached("WidthConstraint", typeof(Constraint), typeof(RelativeLayout), null);
        public static readonly BindableProperty HeightConstraintProperty = BindableProperty.CreateAttached("HeightConstraint", typeof(Constraint), typeof(RelativeLayout), null);
    }

    public sealed partial class Constraint
    {
        Func<RelativeLayout, double> _measure;

        public static Constraint Constant(double size) => new Constraint { _measure = p => size };
        public static Constraint RelativeToParent(Func<RelativeLayout, double> measure) => new Constraint { _measure = measure };
    }

    public partial class ConstraintExpression : Xaml.IMarkupExtension
    {
        public double Constant { get; set; }
        public double Factor { get; set; }
        public string Property { get; set; }
        public ConstraintType Type { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Type == ConstraintType.Constant) return Constraint.Constant(Constant);
            var property = Property == null ? null : typeof(View).GetProperty(Property);
            if (Type == ConstraintType.RelativeToParent)
                return Constraint.RelativeToParent(p => (property == null ? 0 : (double)property.GetValue(p)) * Factor + Constant);
            // Any other constraint type gives null in this stub. Xamarin.Forms also builds a
            // constraint for RelativeToView from the view named by ElementName.
            return null;
        }
    }

    public partial class TemplatedView : Layout, IControlTemplated
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedView), null,
            propertyChanged: (b, o, n) => ((TemplatedView)b).OnControlTemplateChanged((ControlTemplate)o, (ControlTemplate)n));

        public ControlTemplate ControlTemplate { get => (ControlTemplate)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }

        internal virtual void OnControlTemplateChanged(ControlTemplate oldValue, ControlTemplate newValue)
            => TemplateUtilities.Apply(this, newValue);
    }

    static class TemplateUtilities
    {
        // Replaces the logical children of a templated element by the new template's content.
        internal static void Apply(Element owner, ControlTemplate template)
        {
            foreach (var c in owner.LogicalChildren.ToList()) owner.RemoveLogicalChild(c);
            if (template == null)
            {
                ContentChanged(owner, null, (owner as ContentView)?.Content ?? (owner as ContentPage)?.Content);
                return;
            }
            owner.AddLogicalChild(template.CreateContent() as Element);
        }

        // A ContentView's or ContentPage's content is its child, unless a control template shows it through a ContentPresenter.
        internal static void ContentChanged(Element owner, View old, View content)
        {
            if (((IControlTemplated)owner).ControlTemplate != null) return;
            owner.RemoveLogicalChild(old);
            if (content != null) owner.AddLogicalChild(content);
        }
    }

    [ContentProperty("Content")]
    public partial class ContentView : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), null,
            propertyChanged: (b, o, n) => TemplateUtilities.ContentChanged((Element)b, (View)o, (View)n));

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public partial class ContentPresenter : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPresenter), null,
            propertyChanged: (b, o, n) =>
            {
                var p = (ContentPresenter)b;
                p.RemoveLogicalChild((View)o);
                if (n is View v)
                {
                    v.Parent?.RemoveLogicalChild(v);
                    p.AddLogicalChild(v);
                }
            });

        public ContentPresenter() { SetBinding(ContentProperty, new TemplateBinding("Content")); }

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    [ContentProperty("Content")]
    public partial class ScrollView : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ScrollView), null,
            propertyChanged: (b, o, n) => { ((ScrollView)b).RemoveLogicalChild((View)o); ((ScrollView)b).AddLogicalChild((View)n); });
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(ScrollOrientation), typeof(ScrollView), ScrollOrientation.Vertical);

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public ScrollOrientation Orientation { get => (ScrollOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        /// <summary>
        /// The returned task is already complete and nothing scrolls in this stub, whereas
        /// Xamarin.Forms moves the content and updates the scroll position before the task ends.
        /// </summary>
        public Task ScrollToAsync(double x, double y, bool animated) => Task.CompletedTask;
        /// <summary>
        /// This also completes at once without scrolling, whereas Xamarin.Forms first brings the
        /// element to the requested position.
        /// </summary>
        public Task ScrollToAsync(Element element, ScrollToPosition position, bool animated) => Task.CompletedTask;
    }

    public partial class Frame : ContentView
    {
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(Frame), true);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(Frame), -1f);
        public static readonly BindableProperty OutlineColorProperty = BindableProperty.Create(nameof(OutlineColor), typeof(Color), typeof(Frame), Color.Default);

        public Frame() { Padding = new Thickness(20); }

        public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
        public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Color OutlineColor { get => (Color)GetValue(OutlineColorProperty); set => SetValue(OutlineColorProperty, value); }
    }
}
