/*
 * Caps the number of lines an Android TextView shows, using the MaxLines value from the shared
 * effect. Controls that are not TextViews are left alone.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.Linq;
using Android.Widget;
using BrireDor.Effects;
using Android.Util;

namespace BrireDor.Droid.Effects
{
    public class MaxLinesEffect : PlatformEffect
    {
        protected override void OnAttached()
        {

            TextView control = Control as TextView;

            if (control != null && Element != null)
            {
                var effect = (BrireDor.Effects.MaxLinesEffect)Element.Effects.FirstOrDefault(e => e is BrireDor.Effects.MaxLinesEffect);

                int MaxLines = effect.MaxLines;

                // Zero or a negative value means no practical limit: a very large cap is set and
                // no ellipsis is added.
                if (MaxLines <= 0)
                {
                    control.SetMaxLines(99999);
                }
                else if(MaxLines >= 1)
                {
                    control.SetMaxLines(MaxLines);
                    // Text beyond the cap is cut off with an ellipsis at the end.
                    control.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
                }
            }


        }

        protected override void OnDetached()
        {

        }
    }
}
