using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using File = Xamarin.Forms.Xaml.XamlFilePathAttribute;

namespace BrireDor.Screens.Compliments
{
	[File("Screens/Compliments/ComplimentSent.xaml")]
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
