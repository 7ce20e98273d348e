/*
 * Page with one button that pushes a portfolio creation page onto the navigation stack, while its
 * back button closes the current modal page rather than popping the navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.Portfolio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PortfolioEmptyPage : BasePage
    {
        public PortfolioEmptyPage()
        {
            InitializeComponent();

            // Subscribing only works after InitializeComponent, which creates the button from the
            // XAML.
            CreatePortfolioButton.Clicked += CreatePortfolioButton_Clicked;
        }

        async void CreatePortfolioButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PortfolioCreatePage());
        }

        public override void ButtonBack_Clicked(object sender, EventArgs e)
        {
            // Goes back through the modal stack, unlike the forward button, which pushes onto the
            // navigation stack.
            Navigation.PopModalAsync();
        }
    }
}
