/*
 * Confirmation screen pushed after a compliment is sent; its OK button pops the current modal page
 * without animation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.Screens.Compliments
{
	[XamlFilePath("Screens/Compliments/ComplimentSent.xaml")]
	public partial class ComplimentSent : BasePage
	{
		public ComplimentSent()
		{
			InitializeComponent();

			ButtonOk.Clicked += ButtonOk_Clicked;
		}

		async void ButtonOk_Clicked(object sender, System.EventArgs e)
		{
			await Navigation.PopModalAsync(false);
		}
	}
}
