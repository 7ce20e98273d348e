/*
 * Hides the vertical scrollbar of the native ListView behind a Forms element. When the shared
 * effect asks for it, it also makes the row selector transparent.
 */
using Android.Widget;
using Xamarin.Forms;
using System.Linq;
using Xamarin.Forms.Platform.Android;
using ListView = Android.Widget.ListView;
using BrireDor.Effects;

namespace BrireDor.Droid.Effects {
    class DisableScrollbarEffect : PlatformEffect {
        protected override void OnAttached()
        {
            ListView control = null;

            // The ListView may be the Control or the Container. If neither is a ListView, nothing
            // changes.
            if (Control is ListView)
                control = Control as ListView;
            else if (Container is ListView)
                control = Container as ListView;

            if (control != null)
            {
                control.VerticalScrollBarEnabled = false;

                var effect = (BrireDor.Effects.DisableScrollbarEffect)Element.Effects.FirstOrDefault(e => e is BrireDor.Effects.DisableScrollbarEffect);

                if (effect.IsSelectableTransperent)
                {
                    // With a transparent selector, tapped rows show no highlight.
                    control.SetSelector(global::Android.Resource.Color.Transparent);
                }
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
