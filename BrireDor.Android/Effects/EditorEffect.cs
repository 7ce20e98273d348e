/*
 * Strips the padding and default background from an Android EditText. When the shared effect
 * enables it, it also scrolls the text to its end each time the Text property changes.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Resource = BrireDor.Droid.Resource;
using System.ComponentModel;

namespace BrireDor.Droid.Effects
{
    public class EditorEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            var control = Control as EditText;

            var effect = (BrireDor.Effects.EditorEffect)Element.Effects.FirstOrDefault(e => e is BrireDor.Effects.EditorEffect);

             int lineCount = effect.LinesCount;

            control.SetPadding(0, 0, 0, 0);
            // Clearing the background also removes the stock EditText underline.
            control.Background = null;
        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            var effect = (BrireDor.Effects.EditorEffect)Element.Effects.FirstOrDefault(e => e is BrireDor.Effects.EditorEffect);

            // This runs on every Text change, so scrolling follows both typing and bound updates.
            if (args.PropertyName.Equals("Text") && effect.ShouldScrollToBottom)

            {
                EditText control = Control as EditText;

                if (control.Text.Length > 0)
                {
                    int pixel = control.LineHeight;
                    int size = control.LineCount + 1;
                    // One line beyond the current count is added: with 40 px lines and 5 lines,
                    // the scroll target is 40 × 6 = 240 px.
                    int totalScrollAmount = pixel * size;
                    control.ScrollTo(0, totalScrollAmount);
                }
            }

        }

        protected override void OnDetached()
        {

        }



    }
}
