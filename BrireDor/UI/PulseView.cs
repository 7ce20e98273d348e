/*
 * Keeps the view visible only while AutoStart is true. Turning AutoStart on starts a 900 ms timer.
 * On each tick the timer resets scale and opacity, then grows the view to 1.4 times its size and
 * fades it out, both over 800 ms.
 */
using System;
using Xamarin.Forms;

namespace BrireDor.UI
{
    public class PulseView : ContentView
    {
        public static readonly BindableProperty AutoStartProperty =
            BindableProperty.Create(nameof(AutoStart), typeof(bool), typeof(PulseView), false,
                propertyChanged: (bindable, oldValue, newValue) => ((PulseView)bindable).OnAutoStartChanged());

        public bool AutoStart
        {
            get { return (bool)GetValue(AutoStartProperty); }
            set { SetValue(AutoStartProperty, value); }
        }

        /// <summary>
        /// Prevents a second timer from starting while one is already running.
        /// </summary>
        bool pulsing;

        private void OnAutoStartChanged()
        {
            IsVisible = AutoStart;
            if (!AutoStart || pulsing)
                return;

            pulsing = true;
            Device.StartTimer(TimeSpan.FromMilliseconds(900), () =>
            {
                Scale = 1;
                Opacity = 1;
                this.ScaleTo(1.4, 800);
                this.FadeTo(0, 800);
                // Once AutoStart is false, this returns false, which stops the timer and clears
                // pulsing, so turning AutoStart on later starts a new timer.
                return pulsing = AutoStart;
            });
        }
    }
}
