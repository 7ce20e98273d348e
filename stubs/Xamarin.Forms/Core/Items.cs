// Stand-in for Xamarin.Forms item views: DataTemplate(Selector), ControlTemplate, Cell/ViewCell/TextCell, ListView and CarouselView with realized rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public abstract partial class ElementTemplate : IDataTemplate
    {
        internal ElementTemplate() { }
        internal ElementTemplate(Func<object> loadTemplate) { LoadTemplate = loadTemplate; }

        Func<object> IDataTemplate.LoadTemplate { get => LoadTemplate; set => LoadTemplate = value; }
        internal Func<object> LoadTemplate { get; set; }

        /// <summary>
        /// A template without LoadTemplate gives null here, and calling this on a
        /// DataTemplateSelector yields its own empty content. Xamarin.Forms throws
        /// InvalidOperationException in both cases.
        /// </summary>
        public object CreateContent() => LoadTemplate?.Invoke();
    }

    public partial class DataTemplate : ElementTemplate
    {
        public DataTemplate() { }
        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate) { }

        internal object CreateFor(object item, BindableObject container)
            => (this is DataTemplateSelector sel ? sel.SelectTemplate(item, container) : this).CreateContent();
    }

    public abstract partial class DataTemplateSelector : DataTemplate
    {
        /// <summary>
        /// The template from OnSelectTemplate is returned as is, even when it is another
        /// DataTemplateSelector. Xamarin.Forms throws NotSupportedException for that nesting.
        /// </summary>
        public DataTemplate SelectTemplate(object item, BindableObject container) => OnSelectTemplate(item, container);

        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public partial class ControlTemplate : ElementTemplate
    {
        public ControlTemplate() { }
        public ControlTemplate(Func<object> createTemplate) : base(createTemplate) { }
    }

    public abstract partial class Cell : Element
    {
        protected Cell()
        {
            var actions = new ObservableCollection<MenuItem>();
            actions.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (MenuItem m in e.NewItems) m.Parent = this;
            };
            ContextActions = actions;
        }

        public IList<MenuItem> ContextActions { get; }

        public event EventHandler Tapped;

        protected internal virtual void OnTapped() => Tapped?.Invoke(this, EventArgs.Empty);

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var m in ContextActions) SetInheritedBindingContext(m, BindingContext);
        }
    }

    [ContentProperty("View")]
    public partial class ViewCell : Cell
    {
        View _view;

        public View View
        {
            get => _view;
            set
            {
                if (_view == value) return;
                RemoveLogicalChild(_view);
                _view = value;
                AddLogicalChild(value);
                OnPropertyChanged();
            }
        }
    }

    public partial class TextCell : Cell
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextCell), null);
        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(TextCell), null);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Detail { get => (string)GetValue(DetailProperty); set => SetValue(DetailProperty, value); }
    }

    // Realizes one element per item (and per group header) from a template, reusing those made for the same item.
    sealed class RealizedItems
    {
        readonly Element _owner;
        readonly Func<object, bool, Element> _create;
        readonly Func<IEnumerable> _source;
        readonly Func<bool> _grouped;
        List<(object item, bool header, Element element)> _cache;
        INotifyCollectionChanged _observed;

        internal RealizedItems(Element owner, Func<object, bool, Element> create, Func<IEnumerable> source, Func<bool> grouped)
        {
            _owner = owner;
            _create = create;
            _source = source;
            _grouped = grouped;
        }

        internal void Reset()
        {
            if (_cache != null)
                foreach (var c in _cache) if (c.element.Parent == _owner) c.element.Parent = null;
            _cache = null;
        }

        internal void Observe(IEnumerable source)
        {
            if (_observed != null) _observed.CollectionChanged -= Changed;
            _observed = source as INotifyCollectionChanged;
            if (_observed != null) _observed.CollectionChanged += Changed;
            Reset();
        }

        void Changed(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_cache != null) _cache = Build(_cache);
        }

        internal IReadOnlyList<Element> Get()
        {
            if (_cache == null) _cache = Build(null);
            return _cache.Select(c => c.element).ToList();
        }

        List<(object item, bool header, Element element)> Build(List<(object item, bool header, Element element)> old)
        {
            var list = new List<(object item, bool header, Element element)>();
            var source = _source();
            if (source != null)
                foreach (var item in source.Cast<object>().ToList())
                {
                    if (!_grouped()) { list.Add(Make(old, item, false)); continue; }
                    list.Add(Make(old, item, true));
                    if (item is INotifyCollectionChanged inner) { inner.CollectionChanged -= Changed; inner.CollectionChanged += Changed; }
                    if (item is IEnumerable group && !(item is string))
                        foreach (var sub in group.Cast<object>().ToList()) list.Add(Make(old, sub, false));
                }
            list = list.Where(n => n.element != null).ToList();
            foreach (var o in old ?? new List<(object item, bool header, Element element)>())
                if (!list.Any(n => n.element == o.element) && o.element.Parent == _owner) o.element.Parent = null;
            return list;
        }

        (object item, bool header, Element element) Make(List<(object item, bool header, Element element)> old, object item, bool header)
        {
            var reuse = old?.FirstOrDefault(o => o.header == header && o.item != null && ReferenceEquals(o.item, item)).element;
            if (reuse != null) return (item, header, reuse);
            var element = _create(item, header);
            if (element == null) return (item, header, null);
            element.BindingContext = item;
            element.Parent = _owner;
            return (item, header, element);
        }
    }

    public abstract partial class ItemsView<TVisual> : View where TVisual : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView<TVisual>), null,
            propertyChanged: (b, o, n) => ((ItemsView<TVisual>)b).OnItemsSourceChanged());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView<TVisual>), null,
            propertyChanged: (b, o, n) => ((ItemsView<TVisual>)b).Realized.Reset());

        RealizedItems _realized;
        internal RealizedItems Realized => _realized ?? (_realized = new RealizedItems(this, CreateElement, () => ItemsSource, () => Grouped));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        internal virtual void OnItemsSourceChanged() => Realized.Observe(ItemsSource);
        internal virtual bool Grouped => false;
        internal abstract Element CreateElement(object item, bool header);

        public override IEnumerable<Element> LogicalChildren => Realized.Get();
    }

    public partial class ListView : ItemsView<Cell>
    {
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
            propertyChanged: (b, o, n) => ((ListView)b).ItemSelected?.Invoke(b, new SelectedItemChangedEventArgs(n)));
        public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(ListView), false, BindingMode.TwoWay);
        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(ListView), null);
        public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create(nameof(HasUnevenRows), typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty RowHeightProperty = BindableProperty.Create(nameof(RowHeight), typeof(int), typeof(ListView), -1);
        public static readonly BindableProperty IsGroupingEnabledProperty = BindableProperty.Create(nameof(IsGroupingEnabled), typeof(bool), typeof(ListView), false,
            propertyChanged: (b, o, n) => ((ListView)b).Realized.Reset());
        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).Realized.Reset());
        public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.Create(nameof(SeparatorVisibility), typeof(SeparatorVisibility), typeof(ListView), SeparatorVisibility.Default);

        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public bool IsPullToRefreshEnabled { get => (bool)GetValue(IsPullToRefreshEnabledProperty); set => SetValue(IsPullToRefreshEnabledProperty, value); }
        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public ICommand RefreshCommand { get => (ICommand)GetValue(RefreshCommandProperty); set => SetValue(RefreshCommandProperty, value); }
        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
        public int RowHeight { get => (int)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
        public bool IsGroupingEnabled { get => (bool)GetValue(IsGroupingEnabledProperty); set => SetValue(IsGroupingEnabledProperty, value); }
        public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }
        public SeparatorVisibility SeparatorVisibility { get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty); set => SetValue(SeparatorVisibilityProperty, value); }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        internal override bool Grouped => IsGroupingEnabled;

        internal override Element CreateElement(object item, bool header)
        {
            var template = header ? GroupHeaderTemplate : ItemTemplate;
            // Without GroupHeaderTemplate, no header row is made here, and GroupDisplayBinding
            // does not exist. Xamarin.Forms can build a header text cell from GroupDisplayBinding.
            if (template == null) return header ? null : new TextCell { Text = item?.ToString() };
            return template.CreateFor(item, this) as Cell;
        }

        // Stand-in: the rows as the platform list would realize them (group headers first in each group).
        public IReadOnlyList<Cell> GetCells() => LogicalChildren.Cast<Cell>().ToList();

        // Stand-in: a tap on the row showing this item.
        public void SendItemTapped(object item)
        {
            var cell = GetCells().FirstOrDefault(c => Equals(c.BindingContext, item));
            object group = IsGroupingEnabled ? ItemsSource?.Cast<object>().FirstOrDefault(g => g is IEnumerable e && e.Cast<object>().Contains(item)) : null;
            SetValue(SelectedItemProperty, item);
            cell?.OnTapped();
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(group, item));
        }

        // Stand-in: the user pulls the list down, as the renderer reports it: the list refreshes and runs its refresh command.
        public void SendRefreshing()
        {
            // No Refreshing event exists or is raised here. Xamarin.Forms ListView raises one at
            // this point besides running the refresh command.
            IsRefreshing = true;
            if (RefreshCommand?.CanExecute(null) == true) RefreshCommand.Execute(null);
        }

        public void BeginRefresh() => IsRefreshing = true;
        public void EndRefresh() => IsRefreshing = false;
        /// <summary>
        /// ScrollTo does nothing in this stub, unlike Xamarin.Forms, which asks the platform list
        /// to scroll to the item.
        /// </summary>
        public void ScrollTo(object item, ScrollToPosition position, bool animated) { }
    }

    public partial class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item) { Group = group; Item = item; }
        public object Group { get; }
        public object Item { get; }
    }

    public partial class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem) { SelectedItem = selectedItem; }
        public object SelectedItem { get; }
    }

    public partial class CarouselView : ItemsView<View>
    {
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselView), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselView)b).PositionChanged?.Invoke(b, new PositionChangedEventArgs((int)o, (int)n)));

        public int Position { get => (int)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }

        public event EventHandler<PositionChangedEventArgs> PositionChanged;

        internal override Element CreateElement(object item, bool header) => ItemTemplate?.CreateFor(item, this) as View;

        // Stand-in: the item views as the platform carousel would realize them.
        public IReadOnlyList<View> GetItemViews() => LogicalChildren.Cast<View>().ToList();
    }

    public partial class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(int previousPosition, int currentPosition) { PreviousPosition = previousPosition; CurrentPosition = currentPosition; }
        public int PreviousPosition { get; }
        public int CurrentPosition { get; }
    }
}
