// Stand-in for Xamarin.Forms Element/VisualElement/View: the element tree, binding-context inheritance, resources, styles, effects.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Xamarin.Forms
{
    public abstract partial class Element : BindableObject
    {
        public static readonly BindableProperty ClassIdProperty = BindableProperty.Create(nameof(ClassId), typeof(string), typeof(Element), null);

        Element _parent;
        readonly List<Element> _logicalChildren = new List<Element>();
        ResourceDictionary _resources;

        public string StyleId { get; set; }
        public string ClassId { get => (string)GetValue(ClassIdProperty); set => SetValue(ClassIdProperty, value); }
        public IList<Effect> Effects { get; } = new List<Effect>();

        // Stand-in: here once for both VisualElement and Application, which have it in Xamarin.Forms.
        public ResourceDictionary Resources
        {
            get
            {
                if (_resources == null)
                {
                    _resources = new ResourceDictionary();
                    _resources.StylesChanged += TreeChanged;
                }
                return _resources;
            }
            set
            {
                if (_resources != null) _resources.StylesChanged -= TreeChanged;
                _resources = value;
                if (value != null) value.StylesChanged += TreeChanged;
                OnPropertyChanged(nameof(Resources));
                TreeChanged();
            }
        }

        internal ResourceDictionary ResourcesOrNull => _resources;

        // Stand-in addition: the device host walks the tree through this.
        public virtual IEnumerable<Element> LogicalChildren => _logicalChildren;

        public Element Parent
        {
            get => _parent;
            set
            {
                if (_parent == value) return;
                _parent = value;
                SetInheritedBindingContext(this, value?.BindingContext);
                OnParentSet();
                OnPropertyChanged(nameof(Parent));
                TreeChanged();
            }
        }

        internal void TreeChanged()
        {
            OnTreeChanged();
            foreach (var c in LogicalChildren.ToList())
                c.TreeChanged();
        }

        internal virtual void OnTreeChanged() => ApplyBindings(true);

        protected virtual void OnParentSet() { }

        internal void AddLogicalChild(Element child)
        {
            if (child == null) return;
            _logicalChildren.Add(child);
            child.Parent = this;
        }

        internal void RemoveLogicalChild(Element child)
        {
            if (child == null || !_logicalChildren.Remove(child)) return;
            if (child.Parent == this) child.Parent = null;
        }

        protected override void OnBindingContextChanged()
        {
            foreach (var child in LogicalChildren.ToList())
                SetInheritedBindingContext(child, BindingContext);
            base.OnBindingContextChanged();
        }

        // Looks a resource up from this element through its parents to Application.Current.Resources.
        public bool TryGetResource(string key, out object value)
        {
            for (var e = this; e != null; e = e.Parent)
            {
                var rd = e.ResourcesOrNull;
                if (rd != null && rd.TryGetValue(key, out value)) return true;
            }
            var app = Application.Current?.ResourcesOrNull;
            if (app != null && app.TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }
    }

    public abstract partial class NavigableElement : Element
    {
        NavigationProxy _navigation;
        public INavigation Navigation => _navigation ?? (_navigation = new NavigationProxy(this));
    }

    public partial class VisualElement : NavigableElement
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);
        public static readonly BindableProperty TranslationXProperty = BindableProperty.Create(nameof(TranslationX), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty TranslationYProperty = BindableProperty.Create(nameof(TranslationY), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty RotationProperty = BindableProperty.Create(nameof(Rotation), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty IsFocusedProperty = BindableProperty.Create(nameof(IsFocused), typeof(bool), typeof(VisualElement), false);
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(VisualElement), null,
            propertyChanged: (b, o, n) => ((VisualElement)b).UpdateStyle());

        static VisualElement _focused;
        Style _appliedStyle;

        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
        public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public double TranslationX { get => (double)GetValue(TranslationXProperty); set => SetValue(TranslationXProperty, value); }
        public double TranslationY { get => (double)GetValue(TranslationYProperty); set => SetValue(TranslationYProperty, value); }
        public double Rotation { get => (double)GetValue(RotationProperty); set => SetValue(RotationProperty, value); }
        public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
        public bool IsFocused => (bool)GetValue(IsFocusedProperty);
        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }

        /// <summary>
        /// Bounds is never assigned in this stub, so it and Y keep their default zero values. In
        /// Xamarin.Forms, layout sets them.
        /// </summary>
        public Rectangle Bounds { get; }
        public double Y => Bounds.Y;

        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;

        /// <summary>
        /// Focus here always succeeds and takes focus from the element held in the static _focused.
        /// Xamarin.Forms instead asks the platform renderer and returns false when none handles the
        /// request.
        /// </summary>
        public bool Focus()
        {
            if (IsFocused) return true;
            _focused?.Unfocus();
            _focused = this;
            SetValue(IsFocusedProperty, true);
            Focused?.Invoke(this, new FocusEventArgs(this, true));
            return true;
        }

        public void Unfocus()
        {
            if (!IsFocused) return;
            if (_focused == this) _focused = null;
            SetValue(IsFocusedProperty, false);
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }

        internal override void OnTreeChanged()
        {
            base.OnTreeChanged();
            UpdateStyle();
        }

        void UpdateStyle()
        {
            var style = Style ?? FindImplicitStyle();
            if (style == _appliedStyle) return;
            _appliedStyle?.Unapply(this);
            _appliedStyle = style;
            style?.Apply(this);
        }

        Style FindImplicitStyle()
        {
            // Only a style keyed by this exact type's full name is found here. Xamarin.Forms also
            // applies implicit styles of base types that set ApplyToDerivedTypes.
            return TryGetResource(GetType().FullName, out var v) ? v as Style : null;
        }
    }

    public partial class View : VisualElement
    {
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));

        public View()
        {
            var gestures = new ObservableCollection<IGestureRecognizer>();
            gestures.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (var g in e.NewItems.OfType<Element>()) g.Parent = this;
                if (e.OldItems != null)
                    foreach (var g in e.OldItems.OfType<Element>()) g.Parent = null;
            };
            GestureRecognizers = gestures;
        }

        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
        public IList<IGestureRecognizer> GestureRecognizers { get; }

        protected override void OnBindingContextChanged()
        {
            foreach (var g in GestureRecognizers.OfType<BindableObject>())
                SetInheritedBindingContext(g, BindingContext);
            base.OnBindingContextChanged();
        }
    }

    public partial class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused) { VisualElement = visualElement; IsFocused = isFocused; }
        public VisualElement VisualElement { get; }
        public bool IsFocused { get; }
    }
}
