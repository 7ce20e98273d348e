// Stand-in for Mono.Android's Android.Content (Context, Intent), Android.Content.Res and Android.Content.PM.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public partial class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string InputMethodService = "input_method";

        // Stand-in: the assembly that holds the app's Resource class and embedded resources (the one that defines the activity).
        internal static Assembly AppAssembly;
        public static event Action<Intent> ActivityStarted;

        static Android.App.NotificationManager notificationManager;

        protected Context()
        {
            var assembly = GetType().Assembly;
            if (assembly != typeof(Context).Assembly)
                AppAssembly = assembly;
        }

        internal static Java.IO.File AppFolder(string name)
        {
            var path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData, System.Environment.SpecialFolderOption.Create), "android-device", name);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        public virtual Java.IO.File FilesDir => AppFolder("files");
        public virtual Java.IO.File CacheDir => AppFolder("cache");
        public virtual Resources Resources => Resources.App;
        public virtual AssetManager Assets { get; } = new AssetManager();
        public virtual PackageManager PackageManager { get; } = new PackageManager();
        public virtual string PackageName => PackageManager.ManifestValue("package") ?? AppAssembly?.GetName().Name.ToLowerInvariant();

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            if (name == NotificationService)
                return notificationManager ?? (notificationManager = new Android.App.NotificationManager());
            if (name == InputMethodService)
                return new Android.Views.InputMethods.InputMethodManager();
            // This stub returns null for any name other than notification and input method,
            // whereas Android returns a manager for every known service name.
            return null;
        }

        public virtual void StartActivity(Intent intent)
        {
            // This stub only raises ActivityStarted and launches nothing; Android resolves and
            // starts the named activity.
            ActivityStarted?.Invoke(intent);
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        GrantReadUriPermission = 1,
    }

    public partial class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        Bundle extras;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { ComponentType = type; }

        public string Action { get; set; }
        // Stand-in: the activity class the intent names.
        public Type ComponentType { get; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public Bundle Extras => extras;

        Bundle Put(string name, object value)
        {
            if (extras == null)
                extras = new Bundle();
            extras.Values[name] = value;
            return extras;
        }

        public Intent PutExtra(string name, bool value) { Put(name, value); return this; }
        public Intent PutExtra(string name, string value) { Put(name, value); return this; }
        public Intent PutExtra(string name, Java.Lang.Object value) { Put(name, value); return this; }
        public Intent PutExtras(Bundle bundle) { foreach (var kv in bundle.Values) Put(kv.Key, kv.Value); return this; }

        public string GetStringExtra(string name) => extras?.GetString(name);
        public bool GetBooleanExtra(string name, bool defaultValue) => extras?.GetBoolean(name, defaultValue) ?? defaultValue;
        public Java.Lang.Object GetParcelableExtra(string name) => extras != null && extras.Values.TryGetValue(name, out var v) ? v as Java.Lang.Object : null;

        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        /// <summary>
        /// This stub discards the flags, so NewTask and GrantReadUriPermission are never recorded;
        /// Android stores them on the intent.
        /// </summary>
        public Intent AddFlags(ActivityFlags flags) => this;

        public static Intent CreateChooser(Intent target, string title) =>
            new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);
    }
}

namespace Android.Content.Res
{
    // Reads the files the app embeds from its Assets folder.
    public partial class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName)
        {
            var suffix = "Assets." + fileName.Replace('/', '.');
            var resource = Context.AppAssembly?.GetManifestResourceNames().FirstOrDefault(r => r.EndsWith(suffix));
            if (resource == null)
                throw new FileNotFoundException(fileName);
            return Context.AppAssembly.GetManifestResourceStream(resource);
        }
    }

    public partial class ColorStateList : Java.Lang.Object
    {
        /// <summary>
        /// This stub ignores the color, unlike Android, where the list holds that color for every
        /// state.
        /// </summary>
        public static ColorStateList ValueOf(int color) => new ColorStateList();
    }

    // Reads the app's resources: ids from its Resource class, files embedded from its Resources folder.
    public partial class Resources : Java.Lang.Object
    {
        internal static readonly Resources App = new Resources();

        public partial class Theme : Java.Lang.Object
        {
        }

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public float GetDimension(int id)
        {
            var value = Value("dimen", Name("Dimension", id));
            var number = float.Parse(new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray()), System.Globalization.CultureInfo.InvariantCulture);
            // This stub scales only dp, dip and sp, all by Density. Android also applies the font
            // scale to sp and converts pt, in and mm, which this stub returns unconverted.
            return value.EndsWith("dp") || value.EndsWith("dip") || value.EndsWith("sp") ? number * DisplayMetrics.Density : number;
        }

        public int GetColor(int id, Theme theme) => ParseColor(Value("color", Name("Color", id)));

        /// <summary>
        /// This stub searches only drawable folders; Android also opens files from raw.
        /// </summary>
        public Stream OpenRawResource(int id) => Open("drawable", Name("Drawable", id), out _);

        internal static Type ResourceClass(string kind) =>
            Context.AppAssembly?.GetTypes().FirstOrDefault(t => t.Name == kind && t.DeclaringType?.Name == "Resource");

        internal static string Name(string kind, int id) =>
            ResourceClass(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id)?.Name
            ?? throw new NotFoundException($"Resource ID #0x{id:x}");

        internal static int Id(string kind, string name) =>
            (int)(ResourceClass(kind)?.GetField(name, BindingFlags.Public | BindingFlags.Static)?.GetValue(null)
            ?? throw new NotFoundException($"Resource {kind}/{name}"));

        // Finds an embedded file of folder (e.g. "layout", also "drawable-hdpi") and name, whatever the extension.
        internal static Stream Open(string folder, string name, out string extension)
        {
            extension = null;
            var assembly = Context.AppAssembly;
            if (assembly == null)
                return null;
            foreach (var resource in assembly.GetManifestResourceNames())
            {
                var parts = resource.Split('.', '/', '\\');
                if (parts.Length < 3 || !parts[parts.Length - 2].Equals(name, StringComparison.OrdinalIgnoreCase)
                    || !parts[parts.Length - 3].StartsWith(folder, StringComparison.OrdinalIgnoreCase))
                    continue;
                extension = parts[parts.Length - 1].ToLowerInvariant();
                return assembly.GetManifestResourceStream(resource);
            }
            return null;
        }

        // The value of <color|dimen|string name="name"> in the embedded values/*.xml files.
        internal static string Value(string element, string name)
        {
            foreach (var resource in Context.AppAssembly.GetManifestResourceNames().Where(r => r.Split('.', '/', '\\').Reverse().Skip(2).FirstOrDefault()?.StartsWith("values", StringComparison.OrdinalIgnoreCase) == true))
            {
                var found = XDocument.Load(Context.AppAssembly.GetManifestResourceStream(resource)).Root.Elements(element)
                    .FirstOrDefault(e => (string)e.Attribute("name") == name);
                if (found != null)
                    return Resolve(found.Value.Trim(), element);
            }
            throw new NotFoundException($"Resource {element}/{name}");
        }

        static string Resolve(string value, string element) =>
            value.StartsWith("@" + element + "/") ? Value(element, value.Substring(element.Length + 2)) : value;

        internal static int ParseColor(string value)
        {
            if (value.StartsWith("@android:color/"))
                return value.EndsWith("transparent") ? 0 : value.EndsWith("white") ? -1 : unchecked((int)0xFF000000);
            if (value.StartsWith("@color/"))
                return ParseColor(Value("color", value.Substring(7)));
            var hex = value.TrimStart('#');
            if (hex.Length <= 4)
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            var argb = Convert.ToUInt32(hex, 16);
            return unchecked((int)(hex.Length == 6 ? argb | 0xFF000000 : argb));
        }

        public partial class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}

namespace Android.Content.PM
{
    public enum PackageInfoFlags
    {
        Activities = 1,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1,
    }

    public partial class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
        public int VersionCode { get; internal set; }
    }

    public partial class PackageManager : Java.Lang.Object
    {
        // An attribute of the app's embedded AndroidManifest.xml root, if it ships one.
        internal string ManifestValue(string name)
        {
            var resource = Context.AppAssembly?.GetManifestResourceNames().FirstOrDefault(r => r.EndsWith("AndroidManifest.xml"));
            if (resource == null)
                return null;
            var root = XDocument.Load(Context.AppAssembly.GetManifestResourceStream(resource)).Root;
            return (string)root.Attribute(name) ?? (string)root.Attribute(XName.Get(name, "http://schemas.android.com/apk/res/android"));
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var app = Android.App.Application.Context;
            // This stub finds only the app's own package and throws for any other, whereas Android
            // also returns info for other installed packages.
            if (packageName != app.PackageName)
                throw new NameNotFoundException(packageName);
            var version = Context.AppAssembly.GetName().Version;
            return new PackageInfo
            {
                VersionName = ManifestValue("versionName") ?? $"{version.Major}.{version.Minor}",
                VersionCode = int.TryParse(ManifestValue("versionCode"), out var code) ? code : version.Build,
            };
        }

        public partial class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}
