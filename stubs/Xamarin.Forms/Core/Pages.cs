// Stand-in for Xamarin.Forms pages and navigation: Page, ContentPage, NavigationPage, TabbedPage, INavigation with the page and modal stacks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public partial class Page : VisualElement, IElementConfiguration<Page>
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);

        bool _hasAppeared;

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed() => false;

        public void SendAppearing()
        {
            if (_hasAppeared) return;
            _hasAppeared = true;
            OnAppearing();
        }

        public void SendDisappearing()
        {
            if (!_hasAppeared) return;
            _hasAppeared = false;
            OnDisappearing();
        }

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        public Task DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, null, cancel);

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            var buttons = accept != null ? new[] { accept, cancel } : new[] { cancel };
            var answer = await Dialogs.Open("alert", title, message, buttons.Where(b => b != null).ToArray()).Result;
            return accept != null && answer == accept;
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            var all = (buttons ?? new string[0]).Concat(new[] { destruction, cancel }).Where(b => b != null).ToArray();
            return Dialogs.Open("actionsheet", title, null, all).Result;
        }

        PlatformConfigurationRegistry<Page> _platformConfigurationRegistry;

        public IPlatformElementConfiguration<T, Page> On<T>() where T : IConfigPlatform
            => (_platformConfigurationRegistry ?? (_platformConfigurationRegistry = new PlatformConfigurationRegistry<Page>(this))).On<T>();
    }

    public partial class TemplatedPage : Page, IControlTemplated
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedPage), null,
            propertyChanged: (b, o, n) => TemplateUtilities.Apply((Element)b, (ControlTemplate)n));

        public ControlTemplate ControlTemplate { get => (ControlTemplate)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }
    }

    [ContentProperty("Content")]
    public partial class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) => TemplateUtilities.ContentChanged((Element)b, (View)o, (View)n));

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public partial class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);

        internal readonly List<Page> Stack = new List<Page>();

        public NavigationPage() { }
        public NavigationPage(Page root) { Push(root); }

        public Page CurrentPage => Stack.LastOrDefault();

        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);

        void Push(Page page)
        {
            Stack.Add(page);
            AddLogicalChild(page);
            OnPropertyChanged(nameof(CurrentPage));
        }

        void Remove(Page page)
        {
            Stack.Remove(page);
            RemoveLogicalChild(page);
            OnPropertyChanged(nameof(CurrentPage));
        }

        public Task PushAsync(Page page) => PushAsync(page, true);

        /// <summary>
        /// The returned task is already complete and animated is unused here, whereas in
        /// Xamarin.Forms the task ends only after the push transition.
        /// </summary>
        public Task PushAsync(Page page, bool animated)
        {
            if (Stack.Contains(page)) throw new InvalidOperationException("Page must not already be in the navigation stack");
            Application.ChangeVisible(() => Push(page));
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => PopAsync(true);

        /// <summary>
        /// The returned task is already complete and animated is unused here, whereas in
        /// Xamarin.Forms the task ends only after the pop transition.
        /// </summary>
        public Task<Page> PopAsync(bool animated)
        {
            if (Stack.Count <= 1) return Task.FromResult<Page>(null);
            var page = CurrentPage;
            Application.ChangeVisible(() => Remove(page));
            return Task.FromResult(page);
        }

        public Task PopToRootAsync() => PopToRootAsync(true);

        public Task PopToRootAsync(bool animated)
        {
            if (Stack.Count <= 1) return Task.CompletedTask;
            Application.ChangeVisible(() => { foreach (var p in Stack.Skip(1).Reverse().ToList()) Remove(p); });
            return Task.CompletedTask;
        }

        internal void InsertPageBefore(Page page, Page before)
        {
            var index = Stack.IndexOf(before);
            if (index < 0) throw new ArgumentException("before must be a child of the NavigationPage", nameof(before));
            if (Stack.Contains(page)) throw new ArgumentException("Cannot insert page which is already in the navigation stack");
            Stack.Insert(index, page);
            AddLogicalChild(page);
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage != null && CurrentPage.SendBackButtonPressed()) return true;
            if (Stack.Count > 1) { PopAsync(); return true; }
            return base.OnBackButtonPressed();
        }
    }

    public abstract partial class MultiPage<T> : Page where T : Page
    {
        readonly List<T> _children = new List<T>();
        T _current;

        public IList<T> Children => new ChildList(this);

        public T CurrentPage
        {
            get => _current;
            set
            {
                if (_current == value) return;
                Application.ChangeVisible(() => _current = value);
                OnPropertyChanged();
            }
        }

        sealed class ChildList : System.Collections.ObjectModel.Collection<T>
        {
            readonly MultiPage<T> _owner;
            internal ChildList(MultiPage<T> owner) : base(owner._children) { _owner = owner; }

            protected override void InsertItem(int index, T item)
            {
                base.InsertItem(index, item);
                _owner.AddLogicalChild(item);
                if (_owner._current == null) _owner.CurrentPage = item;
            }

            protected override void RemoveItem(int index)
            {
                var item = this[index];
                base.RemoveItem(index);
                _owner.RemoveLogicalChild(item);
                if (_owner._current == item) _owner.CurrentPage = _owner._children.FirstOrDefault();
            }

            protected override void ClearItems()
            {
                while (Count > 0) RemoveItem(Count - 1);
            }
        }
    }

    public partial class TabbedPage : MultiPage<Page> { }

    public partial interface INavigation
    {
        IReadOnlyList<Page> ModalStack { get; }
        IReadOnlyList<Page> NavigationStack { get; }
        void InsertPageBefore(Page page, Page before);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
    }

    // The navigation seen from one element: the nearest NavigationPage above it, and the application's modal stack.
    sealed class NavigationProxy : INavigation
    {
        readonly Element _element;
        NavigationPage _last;

        internal NavigationProxy(Element element) { _element = element; }

        // A page just popped still navigates through its NavigationPage, as the real pop ends only after its animation.
        NavigationPage Nav
        {
            get
            {
                for (var e = _element; e != null; e = e.Parent)
                    if (e is NavigationPage np) return _last = np;
                return _last;
            }
        }

        NavigationPage RequireNav => Nav ?? throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");

        static Application App => Application.Current ?? throw new InvalidOperationException("No Application");

        public IReadOnlyList<Page> ModalStack => App.Modals.ToList();
        public IReadOnlyList<Page> NavigationStack => (IReadOnlyList<Page>)Nav?.Stack.ToList() ?? new List<Page>();

        public void InsertPageBefore(Page page, Page before) => RequireNav.InsertPageBefore(page, before);
        public Task<Page> PopAsync() => PopAsync(true);
        public Task<Page> PopAsync(bool animated) => RequireNav.PopAsync(animated);
        public Task<Page> PopModalAsync() => PopModalAsync(true);
        public Task<Page> PopModalAsync(bool animated) => App.PopModal();
        public Task PopToRootAsync() => PopToRootAsync(true);
        public Task PopToRootAsync(bool animated) => RequireNav.PopToRootAsync(animated);
        public Task PushAsync(Page page) => PushAsync(page, true);
        public Task PushAsync(Page page, bool animated) => RequireNav.PushAsync(page, animated);
        public Task PushModalAsync(Page page) => PushModalAsync(page, true);
        public Task PushModalAsync(Page page, bool animated) => App.PushModal(page);
    }
}
