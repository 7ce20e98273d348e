// Stand-in for Mono.Android's Android.OS, Android.Util and Android.Net namespaces.
using System.Collections.Generic;

namespace Android.OS
{
    public partial class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public string GetString(string key) => Values.TryGetValue(key, out var v) ? v as string : null;
        public bool GetBoolean(string key, bool defaultValue = false) => Values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
    }

    public partial interface IBinder
    {
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        O = 26,
        P = 28,
    }

    public static partial class Build
    {
        public static partial class VERSION
        {
            /// <summary>
            /// Fixed at API 28 here; a device reports its own level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public static partial class Environment
    {
        public static Java.IO.File ExternalStorageDirectory => Android.Content.Context.AppFolder("sdcard");
    }
}

namespace Android.Util
{
    public partial class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// Fixed at density 2 and 720 by 1280 pixels here, where Android's values come from the
        /// real screen.
        /// </summary>
        public float Density { get; set; } = 2f;
        public int WidthPixels { get; set; } = 720;
        public int HeightPixels { get; set; } = 1280;
    }

    public partial interface IAttributeSet
    {
    }
}

namespace Android.Net
{
    public partial class Uri : Java.Lang.Object
    {
        readonly System.Uri uri;
        Uri(System.Uri uri) { this.uri = uri; }

        public static Uri Parse(string uriString) => new Uri(new System.Uri(uriString));
        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath));

        public string Scheme => uri.Scheme;
        public string Path => System.Uri.UnescapeDataString(uri.AbsolutePath);
        public override string ToString() => uri.AbsoluteUri;
    }
}
