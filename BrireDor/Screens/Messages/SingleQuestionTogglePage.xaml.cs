/*
 * Modal number picker: tapping a number label passes its index to the subscribed callback and
 * closes the modal, while the close tap dismisses it without reporting a selection.
 */
using System;
using BrireDor.Services.DependencyServices;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace BrireDor.Screens.Messages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SingleQuestionTogglePage : BasePage
    {
        /// <summary>
        /// Receives this page as sender and the chosen index; it is invoked only from number taps.
        /// </summary>
        public Action<object, int> OnSingleQuestionToggelPageDisapear;
        public SingleQuestionTogglePage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(false);
        }

        protected override void SetStatusBarColor()
        {
            DependencyService.Get<IStatusBar>().SetStatusBar((Color)Application.Current.Resources["ColorPrimary"]);
        }

        void Number_Cliked(System.Object sender, System.EventArgs e)
        {
            // Each tappable label's ClassId must hold an integer string, or int.Parse throws.
            var index = int.Parse((sender as Label).ClassId);
            OnSingleQuestionToggelPageDisapear?.Invoke(this, index);

            Navigation.PopModalAsync();
        }

        void CloseTapped(System.Object sender, System.EventArgs e)
        {
            // Dropping the callback means a number tap that arrives before the pop finishes
            // reports nothing.
            OnSingleQuestionToggelPageDisapear = null;

            Navigation.PopModalAsync();
        }
    }
}
