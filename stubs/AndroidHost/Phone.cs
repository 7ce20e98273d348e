// Stand-in for the phone: starts the app as Android does, runs the activities it starts, shows the visible page as text and takes touches.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Windows.Input;
using Android.App;
using Android.Content;
using BrireDor.Droid;
using BrireDor.Droid.Helpers;
using Firebase.Messaging;
using Plugin.Connectivity;
using Plugin.Media;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Application = Xamarin.Forms.Application;

namespace AndroidHost
{
    public sealed class Phone : IDisposable
    {
        readonly Pump pump = new Pump();
        readonly List<Activity> activities = new List<Activity>();
        readonly List<string> outside = new List<string>();
        readonly StringBuilder events = new StringBuilder();
        bool loading;

        // dataFolder: where the device keeps the app's files (a fresh folder is a freshly installed app, which gets its push token).
        public Phone(string dataFolder = null)
        {
            if (dataFolder != null)
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataFolder);
            Context.ActivityStarted += OnActivityStarted;
            Run(() =>
            {
                new Android.App.Application().OnCreate();
                var installed = System.IO.File.Exists(System.IO.Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "firebase-token"));
                Launch(new Intent(Android.App.Application.Context, typeof(MainActivity)));
                if (!installed)
                    new FirebaseIDService().OnTokenRefresh();
            });
        }

        public void Dispose()
        {
            Context.ActivityStarted -= OnActivityStarted;
            Top?.PerformPause();
        }

        Activity Top => activities.LastOrDefault();

        public string Execute(string line)
        {
            var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string Arg(int i) => parts.Length > i ? parts[i] : throw new ArgumentException("missing argument: " + line);
            switch (parts.FirstOrDefault())
            {
                case null: return "";
                case "show": return Show();
                case "type": return Type(Arg(1), parts.Length > 2 ? parts[2] : "");
                case "tap": return parts.Length > 2 ? Tap(Arg(1), int.Parse(Arg(2).Split(' ', 2)[0]), Arg(2).Split(' ', 2).Last()) : Tap(Arg(1));
                case "row": return Row(Arg(1), int.Parse(Arg(2)));
                case "answer": return Answer(line.Trim().Substring(6).Trim());
                case "menu": return Menu(Arg(1), int.Parse(Arg(2).Split(' ', 2)[0]), Arg(2).Split(' ', 2).Last());
                case "refresh": return Refresh(Arg(1));
                case "photo": return Photo(line.Trim().Substring(5).Trim());
                case "back": return Back();
                case "push": return Push(line.Trim().Substring(4).Trim());
                case "notification": return Notification(int.Parse(Arg(1)));
                case "offline": return Run(() => CrossConnectivity.SetConnected(false));
                case "online": return Run(() => CrossConnectivity.SetConnected(true));
                default: throw new ArgumentException("unknown command: " + parts[0]);
            }
        }

        public string Show()
        {
            var screen = new StringBuilder(Run(() => { }));
            if (outside.Count > 0)
                screen.AppendLine("outside app: " + outside.Last());
            else if (Top == null)
                screen.AppendLine("home screen: the app is closed");
            else if (Top is WebAuthenticatorActivity web)
                screen.AppendLine("web page: " + web.Url);
            else
            {
                var page = VisiblePage();
                screen.AppendLine("page: " + page?.GetType().Name);
                var fields = Fields(page);
                foreach (var (name, element) in Named(page))
                {
                    screen.AppendLine("  " + Line(name, element, fields));
                    if (element is ListView || element is CarouselView)
                    {
                        var rows = Rows(element);
                        for (var i = 0; i < rows.Count; i++)
                        {
                            screen.AppendLine($"    [{i}] {string.Join(" | ", Texts(rows[i].View))}" +
                                (rows[i].View is Cell cell && cell.ContextActions.Count > 0 ? $" (menu: {string.Join(", ", cell.ContextActions.Select(m => m.Text))})" : ""));
                            foreach (var (tappableName, tappable) in Tappables(rows[i].View))
                                screen.AppendLine("        " + Line(tappableName, tappable, fields));
                        }
                    }
                }
                if (page?.GetType().GetProperty("BannerVisible")?.GetValue(page) is true)
                    screen.AppendLine("banner: " + page.GetType().GetProperty("BannerMessage").GetValue(page));
                var dialog = Dialogs.Current;
                if (dialog != null)
                    screen.AppendLine($"{dialog.Kind}: {dialog.Title} | {dialog.Message} | [{string.Join(", ", dialog.Buttons)}]");
            }
            var manager = (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);
            var posted = manager.GetActiveNotifications();
            for (var i = 0; i < posted.Length; i++)
                screen.AppendLine($"notification {i}: {posted[i].Notification.Title} | {posted[i].Notification.Text}");
            return screen.ToString();
        }

        public string Type(string name, string text) => Run(() =>
        {
            if (Find(name) is Slider slider)
            {
                slider.Value = double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                return;
            }
            var input = Find(name) as InputView ?? throw new InvalidOperationException(name + " is no entry");
            input.Focus();
            input.Text = text;
        });

        public string Tap(string name) => Run(() => Touch(Find(name), name));

        // Taps a button or tappable view inside a list row, named as `show` lists it under the row.
        public string Tap(string name, int index, string element) => Run(() =>
            Touch(Tappables(Rows(Find(name))[index].View).FirstOrDefault(t => t.Name == element).Element
                ?? throw new InvalidOperationException($"no {element} in row {index} of {name}"), element));

        static void Touch(Element element, string name)
        {
            if (!IsShown(element) || element is VisualElement v && !v.IsEnabled)
                throw new InvalidOperationException(name + " is hidden or disabled");
            if (element is Button button)
            {
                button.SendClicked();
                return;
            }
            if (element is TapGestureRecognizer recognizer)
            {
                recognizer.SendTapped((View)recognizer.Parent);
                return;
            }
            for (var e = element; e != null; e = e.Parent)
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    tap.SendTapped(view);
                    return;
                }
            throw new InvalidOperationException(name + " does not react to a tap");
        }

        public string Row(string name, int index) => Run(() =>
        {
            var element = Find(name);
            var row = Rows(element)[index];
            if (element is ListView list)
                list.SendItemTapped(row.Item);
            else
                ((CarouselView)element).Position = index;
        });

        // Long-presses a list row and picks its context action with that text.
        public string Menu(string name, int index, string text) => Run(() =>
            ((Cell)Rows(Find(name))[index].View).ContextActions.First(m => m.Text == text).Activate());

        // Pulls a list down to refresh it, as a finger does on a phone.
        public string Refresh(string name) => Run(() =>
        {
            var list = Find(name) as ListView ?? throw new InvalidOperationException(name + " is no list");
            if (!list.IsPullToRefreshEnabled)
                throw new InvalidOperationException(name + " cannot be pulled to refresh");
            list.SendRefreshing();
        });

        // Puts a picture file in the phone's camera and gallery: the next photo taken or picked is a copy of it.
        public string Photo(string file) => Run(() =>
            CrossMedia.PhotoPath = System.IO.File.Exists(file) ? System.IO.Path.GetFullPath(file) : throw new System.IO.FileNotFoundException("no file " + file));

        // Answers the open alert, action sheet or prompt; on a web page, loads the given address (e.g. the sign-in page or
        // its redirect), following the server's redirects up to the app's redirect address.
        public string Answer(string text) => Run(() =>
        {
            if (Top is WebAuthenticatorActivity web && outside.Count == 0)
            {
                var url = new Uri(text);
                bool Back(Uri u) => u.AbsoluteUri.StartsWith(web.Authenticator.RedirectUrl.AbsoluteUri.TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
                using (var http = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { AllowAutoRedirect = false }))
                    while (!Back(url) && http.GetAsync(url).Result.Headers.Location is Uri next)
                        url = new Uri(url, next);
                loading = Back(url);
                web.Authenticator.Error += (sender, e) => loading = false;
                web.Navigate(url);
            }
            else
                (Dialogs.Current ?? throw new InvalidOperationException("no dialog is open")).Answer(text);
        });

        public string Back() => Run(() =>
        {
            if (outside.Count > 0)
            {
                outside.RemoveAt(outside.Count - 1);
                if (outside.Count == 0)
                    Top?.PerformResume();
            }
            else if (Top is WebAuthenticatorActivity web)
                web.Authenticator.OnCancelled();
            else if (Dialogs.Current is Dialog dialog)
                dialog.Answer(dialog.Kind == "alert" ? dialog.Buttons.Last() : null);
            else if (VisiblePage()?.GetType().GetProperty("ButtonBackCommand")?.GetValue(VisiblePage()) is ICommand command)
                command.Execute(null);
            else if (!Application.Current.SendBackButtonPressed())
                Top?.Finish();
        });

        // A Firebase message with this data (a JSON object) arrives.
        public string Push(string json) => Run(() =>
        {
            var data = JsonDocument.Parse(json).RootElement.EnumerateObject()
                .ToDictionary(p => p.Name, p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText());
            new BriredorFirebaseMessagingService().OnMessageReceived(new RemoteMessage(data));
        });

        // Taps the n-th posted notification: its intent starts the activity it names.
        public string Notification(int index) => Run(() =>
        {
            var manager = (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);
            var posted = manager.GetActiveNotifications()[index];
            if (posted.Notification.AutoCancel)
                manager.Cancel(posted.Id);
            posted.Notification.ContentIntent.Send();
        });

        // Runs a touch, then lets the app work until it is idle; returns what happened outside the page meanwhile.
        public string Run(Action action)
        {
            Func<bool> waitsOnUser = () => Dialogs.Current != null || outside.Count > 0 || Top is WebAuthenticatorActivity && !loading;
            Func<bool> signingIn = () => loading && Top is WebAuthenticatorActivity web && !web.IsFinishing;
            pump.Run(action, waitsOnUser, signingIn);
            loading = false;
            while (CloseFinished())
                pump.Run(() => { }, waitsOnUser, signingIn);
            var text = events.ToString();
            events.Clear();
            return text;
        }

        void OnActivityStarted(Intent intent) => pump.Post(_ =>
        {
            if (intent.ComponentType != null)
            {
                Launch(intent);
                return;
            }
            var target = intent.Action == Intent.ActionChooser ? (Intent)intent.GetParcelableExtra(Intent.ExtraIntent) : intent;
            var uri = target.Data ?? target.GetParcelableExtra(Intent.ExtraStream) as Android.Net.Uri;
            var shown = (target.Action == Intent.ActionSend ? "share " : "view ") + (uri?.Scheme == "content" || uri?.Scheme == "file" ? uri.Path : uri?.ToString());
            if (outside.Count == 0)
                Top?.PerformPause();
            outside.Add(shown + (target.Type != null ? $" ({target.Type})" : ""));
            events.AppendLine("opened: " + outside.Last());
        }, null);

        void Launch(Intent intent)
        {
            Top?.PerformPause();
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Intent = intent;
            activities.Add(activity);
            activity.PerformCreate(null);
            if (!activity.IsFinishing)
                activity.PerformResume();
        }

        bool CloseFinished()
        {
            if (activities.RemoveAll(a => a.IsFinishing) == 0)
                return false;
            if (outside.Count == 0)
                Top?.PerformResume();
            if (Top == null)
                events.AppendLine("the app closed");
            return true;
        }

        static Page VisiblePage()
        {
            var main = Application.Current?.MainPage;
            var page = main?.Navigation.ModalStack.LastOrDefault() ?? main;
            while (true)
            {
                if (page is NavigationPage navigation && navigation.CurrentPage != null)
                    page = navigation.CurrentPage;
                else if (page is MultiPage<Page> tabs && tabs.CurrentPage != null)
                    page = tabs.CurrentPage;
                else
                    return page;
            }
        }

        // The page's named elements in tree order: x:Name fields of the page, else StyleId; an unnamed entry, slider or tappable view
        // is named by its type (numbered from the second on); list rows are not walked.
        static IEnumerable<(string Name, Element Element)> Named(Page page)
        {
            var fields = Fields(page);
            var counts = new Dictionary<string, int>();
            return Tree(page).Select(e => (fields.TryGetValue(e, out var name) ? name : e.StyleId ??
                (e is InputView || e is Slider || e is View v && v.GestureRecognizers.Count > 0 ? ByType(counts, e.GetType().Name) : null), e)).Where(n => n.Item1 != null).ToList();
        }

        // The buttons and tappable views inside a list row: by x:Name, else by type (numbered from the second on).
        static List<(string Name, Element Element)> Tappables(Element row)
        {
            var counts = new Dictionary<string, int>();
            return Tree(row).Where(e => e is Button || e is View v && v.GestureRecognizers.Count > 0).Select(e => (e.StyleId ?? ByType(counts, e.GetType().Name), e)).ToList();
        }

        static string ByType(Dictionary<string, int> counts, string type) => (counts[type] = counts.GetValueOrDefault(type) + 1) == 1 ? type : type + counts[type];

        // An element as `show` prints it: name, type, pictures, text, placeholder and state; an element without named parts
        // shows the pictures and texts inside it.
        static string Line(string name, Element element, Dictionary<Element, string> fields)
        {
            var line = new StringBuilder($"{name}: {element.GetType().Name}");
            var whole = !(element is ListView || element is CarouselView) && !Tree(element).Any(d => fields.ContainsKey(d) || d.StyleId != null);
            var pictures = SourceOf(element) is string source ? new[] { source } : whole ? Shown(element).Select(SourceOf).Where(s => s != null).ToArray() : new string[0];
            if (pictures.Length > 0)
                line.Append($" [{string.Join(", ", pictures)}]");
            var text = TextOf(element);
            if (text == null && whole && Texts(element).Any())
                text = string.Join(" | ", Texts(element));
            if (text != null)
                line.Append($" \"{text}\"");
            if (element is InputView input && string.IsNullOrEmpty(input.Text) && input.Placeholder != null)
                line.Append($" (placeholder \"{input.Placeholder}\")");
            if (!IsShown(element))
                line.Append(" (hidden)");
            else if (element is VisualElement v && !v.IsEnabled)
                line.Append(" (disabled)");
            return line.ToString();
        }

        static Dictionary<Element, string> Fields(Page page)
        {
            var fields = new Dictionary<Element, string>(ReferenceEqualityComparer.Instance);
            for (var type = page?.GetType(); type != null && type != typeof(Page); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(page) is Element element && !fields.ContainsKey(element))
                        fields[element] = field.Name.TrimStart('<').Split('>')[0];
            return fields;
        }

        static IEnumerable<Element> Tree(Element root) => root == null ? Enumerable.Empty<Element>() :
            root.LogicalChildren.SelectMany(c => new[] { c }.Concat(c is ListView || c is CarouselView ? Enumerable.Empty<Element>() : Tree(c)));

        static Element Find(string name)
        {
            var page = VisiblePage();
            var fields = Fields(page);
            return Named(page).FirstOrDefault(n => n.Name == name).Element
                ?? fields.FirstOrDefault(f => f.Value == name).Key
                ?? throw new InvalidOperationException($"no element {name} on {page?.GetType().Name}");
        }

        // The rows of a list (item and the cell or view showing it), group headers left out.
        static List<(object Item, Element View)> Rows(Element element)
        {
            if (element is CarouselView carousel)
                return carousel.GetItemViews().Select(v => (v.BindingContext, (Element)v)).ToList();
            var list = element as ListView ?? throw new InvalidOperationException("no list");
            var items = (list.ItemsSource ?? new object[0]).Cast<object>();
            if (list.IsGroupingEnabled)
                items = items.OfType<System.Collections.IEnumerable>().SelectMany(g => g.Cast<object>());
            var cells = list.GetCells();
            return items.Select(item => (item, (Element)cells.FirstOrDefault(c => ReferenceEquals(c.BindingContext, item)))).ToList();
        }

        static string TextOf(Element element) => element switch
        {
            Label label => label.Text,
            Button button => button.Text,
            InputView input => input.Text ?? "",
            TextCell cell => string.Join(" | ", new[] { cell.Text, cell.Detail }.Where(t => !string.IsNullOrEmpty(t))),
            WebView web => Xamarin.Forms.Platform.Android.Platform.GetRenderer(web)?.View is Android.Webkit.WebView view ? $"{view.Url} | {view.Text}" : null,
            _ => null,
        };

        // A picture's file or resource name, its address when it comes from the web, "stream" when made in memory.
        static string SourceOf(Element element) => ((element as Image)?.Source ?? (element as Button)?.Image) switch
        {
            null => null,
            FileImageSource file => string.IsNullOrEmpty(file.File) ? null : file.File,
            UriImageSource uri => uri.Uri?.ToString(),
            _ => "stream",
        };

        static IEnumerable<Element> Shown(Element element) => element == null ? Enumerable.Empty<Element>() : new[] { element }.Concat(Tree(element)).Where(IsShown);

        static IEnumerable<string> Texts(Element element) => Shown(element).Select(TextOf).Where(t => !string.IsNullOrEmpty(t));

        static bool IsShown(Element element)
        {
            for (var e = element; e != null; e = e.Parent)
                if (e is VisualElement visual && !visual.IsVisible)
                    return false;
            return true;
        }

        // The app's main thread: runs posted work (await continuations, started activities) until the app is idle,
        // i.e. no posted work, nothing busy and no async handler running (or the app waits on the user), for a short while.
        // Then the platform renders the page shown, which may start more work.
        sealed class Pump : SynchronizationContext
        {
            readonly BlockingCollection<(SendOrPostCallback Callback, object State)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
            int running;

            /// <summary>
            /// Unlike the base SynchronizationContext, which hands posted work to the thread pool,
            /// work here waits in the queue until Run takes it on the calling thread.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));
            public override void Send(SendOrPostCallback d, object state) => d(state);
            /// <summary>
            /// The base class does nothing on these two calls; here they count the async void
            /// methods still running, which Run's idle check waits on.
            /// </summary>
            public override void OperationStarted() => Interlocked.Increment(ref running);
            public override void OperationCompleted() => Interlocked.Decrement(ref running);
            /// <summary>
            /// Returns this same context, where the base class returns a new one, so copies keep
            /// posting into this queue.
            /// </summary>
            public override SynchronizationContext CreateCopy() => this;

            /// <summary>
            /// Unlike Android's main looper, which runs all the time, work runs only inside this
            /// call, on the caller's thread. It stops once the app is idle or after 20 seconds, and
            /// anything posted between calls waits for the next Run.
            /// </summary>
            public void Run(Action action, Func<bool> waitsOnUser, Func<bool> busy)
            {
                var previous = Current;
                SetSynchronizationContext(this);
                try
                {
                    action();
                    var deadline = DateTime.UtcNow.AddSeconds(20);
                    var quietSince = DateTime.UtcNow;
                    while (DateTime.UtcNow < deadline)
                    {
                        if (queue.TryTake(out var work, 10))
                        {
                            work.Callback(work.State);
                            quietSince = DateTime.UtcNow;
                        }
                        else if ((Volatile.Read(ref running) == 0 || waitsOnUser()) && !busy() && DateTime.UtcNow - quietSince > TimeSpan.FromMilliseconds(100)
                            && !Xamarin.Forms.Platform.Android.Platform.Render(VisiblePage()))
                            return;
                    }
                }
                finally
                {
                    SetSynchronizationContext(previous);
                }
            }
        }
    }
}
