/*
 * Confirms that a request was sent. OK switches FeedbackOverview to its "Outgoing" tab when it is
 * the current page of the root NavigationPage. It then closes this modal without animation.
 */
using System;
using BrireDor.Screens.Feedback;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.FeedbackRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestSent : BasePage
    {
        public RequestSent()
        {
            InitializeComponent();

            ButtonOk.Clicked += ButtonOk_Clicked;

        }

        async void ButtonOk_Clicked(object sender, System.EventArgs e)
        {
            var currentPage = Application.Current.MainPage;

            // Exact type checks: a subclass of NavigationPage or of FeedbackOverview skips the tab
            // switch.
            if (currentPage.GetType() == typeof(NavigationPage))
            {
                var navigationPage = (NavigationPage)Application.Current.MainPage;
                if (navigationPage.CurrentPage != null)
                {
                    if (navigationPage.CurrentPage.GetType() == typeof(FeedbackOverview))
                    {
                        var feedbackOverview = (FeedbackOverview)navigationPage.CurrentPage;
                        feedbackOverview.SetTabsView("Outgoing");
                    }
                }
            }

            // Passing false closes the modal without animation.
            await Navigation.PopModalAsync(false);
        }
    }
}
