// Stand-in for the Xamarin.Android.Support v4 bindings (compat notifications, ContextCompat, FileProvider, RoundedBitmapDrawable).
using Android.Content;
using Android.Content.Res;
using Android.Graphics;

namespace Android.Support.V4.App
{
    public partial class NotificationCompat : Java.Lang.Object
    {
        public partial class Builder : Android.App.Notification.Builder
        {
            public Builder(Context context) : base(context) { }

            public new Builder SetContentTitle(string title) { base.SetContentTitle(title); return this; }
            public new Builder SetContentText(string text) { base.SetContentText(text); return this; }
            public new Builder SetLargeIcon(Bitmap icon) { base.SetLargeIcon(icon); return this; }
            public new Builder SetSmallIcon(int icon) { base.SetSmallIcon(icon); return this; }
            public new Builder SetContentIntent(Android.App.PendingIntent intent) { base.SetContentIntent(intent); return this; }
            public new Builder SetAutoCancel(bool autoCancel) { base.SetAutoCancel(autoCancel); return this; }
        }
    }
}

namespace Android.Support.V4.Content
{
    public partial class ContextCompat : Java.Lang.Object
    {
        /// <summary>
        /// The context argument is ignored here; the real call loads the drawable through that
        /// context's resources and theme.
        /// </summary>
        public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id) => Android.Graphics.Drawables.Drawable.Load(id);
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id, null);
    }

    public partial class FileProvider : Java.Lang.Object
    {
        // content://authority/<absolute path>: the path of the Uri is the file's own path.
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse("content://" + authority + new System.Uri(file.AbsolutePath).AbsolutePath);
    }
}

namespace Android.Support.V4.Content.Res
{
    public partial class ResourcesCompat : Java.Lang.Object
    {
        public static int GetColor(Resources res, int id, Resources.Theme theme) => res.GetColor(id, theme);
    }
}

namespace Android.Support.V4.Graphics.Drawable
{
    public partial class RoundedBitmapDrawable : Android.Graphics.Drawables.Drawable
    {
        internal RoundedBitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }

        public Bitmap Bitmap { get; }
        public float CornerRadius { get; set; }
    }

    public partial class RoundedBitmapDrawableFactory : Java.Lang.Object
    {
        /// <summary>
        /// The resources argument is ignored here; the real factory uses it to set the drawable's
        /// target density.
        /// </summary>
        public static RoundedBitmapDrawable Create(Resources res, Bitmap src) => new RoundedBitmapDrawable(src);
    }
}

namespace Android.Support.V4.Widget
{
    public partial class SwipeRefreshLayout : Android.Views.ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context) { }
    }
}
