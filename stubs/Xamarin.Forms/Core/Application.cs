// Stand-in for Xamarin.Forms Application: Current, MainPage, the modal stack, lifecycle, Resources and persisted Properties.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public partial class Application : Element, IElementConfiguration<Application>
    {
        const string PropertyStoreFile = "PropertyStore.forms";
        static Application _current;
        Page _mainPage;
        bool _started;
        internal readonly List<Page> Modals = new List<Page>();
        PlatformConfigurationRegistry<Application> _platformConfigurationRegistry;

        public Application()
        {
            Current = this;
            Properties = LoadProperties();
        }

        public static Application Current
        {
            get => _current;
            set => _current = value;
        }

        public IDictionary<string, object> Properties { get; }

        public Page MainPage
        {
            get => _mainPage;
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                if (_mainPage == value) return;
                ChangeVisible(() =>
                {
                    foreach (var m in Modals.ToList()) RemoveLogicalChild(m);
                    Modals.Clear();
                    RemoveLogicalChild(_mainPage);
                    _mainPage = value;
                    AddLogicalChild(value);
                });
                OnPropertyChanged();
            }
        }

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }

        // Stand-in: called by the platform when the app is shown first; the visible page appears.
        public void SendStart()
        {
            _started = true;
            VisiblePage?.SendAppearing();
            OnStart();
        }

        /// <summary>
        /// Only calls OnSleep. Xamarin.Forms also saves Properties when the app goes to sleep, so
        /// here they reach the file only through an explicit SavePropertiesAsync call.
        /// </summary>
        public void SendSleep() => OnSleep();
        public void SendResume() => OnResume();

        // The page the user sees: top modal (or main page), then down through navigation and tabbed pages.
        internal Page VisiblePage
        {
            get
            {
                var page = Modals.LastOrDefault() ?? _mainPage;
                while (true)
                {
                    if (page is NavigationPage np && np.CurrentPage != null) page = np.CurrentPage;
                    else if (page is MultiPage<Page> mp && mp.CurrentPage != null) page = mp.CurrentPage;
                    else return page;
                }
            }
        }

        // Runs a navigation change and sends Disappearing/Appearing if the visible page changed.
        internal static void ChangeVisible(Action change)
        {
            var app = Current;
            var before = app?.VisiblePage;
            change();
            var after = app?.VisiblePage;
            if (app == null || !app._started || before == after) return;
            before?.SendDisappearing();
            after?.SendAppearing();
        }

        internal Task PushModal(Page page)
        {
            ChangeVisible(() => { Modals.Add(page); AddLogicalChild(page); });
            return Task.CompletedTask;
        }

        internal Task<Page> PopModal()
        {
            var page = Modals.LastOrDefault();
            if (page == null) throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
            ChangeVisible(() => { Modals.Remove(page); RemoveLogicalChild(page); });
            return Task.FromResult(page);
        }

        // Stand-in: the device back key; returns false when the app would close.
        public bool SendBackButtonPressed()
        {
            var top = Modals.LastOrDefault() ?? _mainPage;
            if (top != null && top.SendBackButtonPressed()) return true;
            if (Modals.Count > 0) { PopModal(); return true; }
            return false;
        }

        static string PropertyStorePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), PropertyStoreFile);

        static IDictionary<string, object> LoadProperties()
        {
            try
            {
                if (File.Exists(PropertyStorePath))
                    using (var stream = File.OpenRead(PropertyStorePath))
                        return (Dictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream);
            }
            catch (Exception) { }
            return new Dictionary<string, object>();
        }

        public Task SavePropertiesAsync()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PropertyStorePath));
            using (var stream = File.Create(PropertyStorePath))
                new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, new Dictionary<string, object>(Properties));
            return Task.CompletedTask;
        }

        public IPlatformElementConfiguration<T, Application> On<T>() where T : IConfigPlatform
            => (_platformConfigurationRegistry ?? (_platformConfigurationRegistry = new PlatformConfigurationRegistry<Application>(this))).On<T>();
    }
}
