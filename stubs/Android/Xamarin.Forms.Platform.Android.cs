// Stand-in for the Xamarin.Forms.Platform.Android assembly: Forms.Init, the Forms activities, PlatformEffect, colour conversion.
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.Forms
{
    public static partial class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public partial class FormsApplicationActivity : Activity
    {
        Xamarin.Forms.Application application;
        bool started;

        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            Xamarin.Forms.Application.Current = application;
            this.application = application;
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (started)
                application?.SendResume();
            else
                application?.SendStart();
            started = true;
        }

        protected override void OnPause()
        {
            base.OnPause();
            application?.SendSleep();
        }
    }

    public partial class FormsAppCompatActivity : FormsApplicationActivity
    {
    }

    public static partial class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            new global::Android.Graphics.Color((int)(255 * self.R), (int)(255 * self.G), (int)(255 * self.B), (int)(255 * self.A));
    }

    public abstract partial class PlatformEffect : Effect
    {
        public global::Android.Views.ViewGroup Container { get; private set; }
        public global::Android.Views.View Control { get; private set; }

        protected virtual void OnElementPropertyChanged(PropertyChangedEventArgs args) { }
    }
}
