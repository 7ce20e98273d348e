/*
 * Runs a page where the user writes a comment about one message, picks a score of 1 to 10 on a
 * modal page, and posts both as feedback. The comment text sets a "Disabled" or "Enabled" tag on
 * the send button and shows or hides the score area, and a score coming back from the modal page
 * also sets the tag to "Enabled". A click sends only while the tag reads "Enabled". A successful
 * post swaps this page for a confirmation page, and a failure shows the returned error in a
 * banner.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrireDor.Helpers;
using BrireDor.Models;
using BrireDor.Screens.Common;
using BrireDor.Services;
using BrireDor.Services.DependencyServices;
using BrireDor.Translations;

namespace BrireDor.Screens.Messages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SingleQuestionPage : BasePage
	{
		/// <summary>
		/// Stays 0 until the toggle page reports a score, and is sent as it stands.
		/// </summary>
		private int ScoreGiven = 0;
		public ListViewItem<Message> SelectedItem;
		
		public SingleQuestionPage(ListViewItem<Message> selectedItem)
		{
			SelectedItem = selectedItem;
			// Set before InitializeComponent so the XAML bindings resolve against this page.
			BindingContext= this;
			InitializeComponent ();
            // Must follow InitializeComponent, which creates the button, so the send button starts
            // disabled.
            BindableProperties.SetTag(ButtonGiveCompliment, "Disabled");
			CommentEditor.TextChanged += CommentEditor_TextChanged;
		}

		/// <summary>
		/// An empty or null new text disables and greys the button and hides the score area; any
		/// other text enables it again.
		/// </summary>
		private void CommentEditor_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (string.IsNullOrEmpty(e.NewTextValue))
			{
                BindableProperties.SetTag(ButtonGiveCompliment, "Disabled");
				ButtonGiveCompliment.BackgroundColor = (Color) Application.Current.Resources["DisabledButtonColor"];
				ScoreLayout.IsVisible = false;
			}
			else
			{
				BindableProperties.SetTag(ButtonGiveCompliment, "Enabled");
				ButtonGiveCompliment.BackgroundColor = (Color) Application.Current.Resources["ColorPrimary"];
				ScoreLayout.IsVisible = true;
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			EmptySpaceLayout.IsVisible = false;
			ToMailLabel.Text = SelectedItem.Title;
			QuestionLabel.Text = SelectedItem.Subtitle;
			ToImage.Source = SelectedItem.ImageURL;
			// If Goals is null, the null-conditional gives null and the comparison is false, so
			// the goal area is hidden. Only the first goal's title is shown.
			if (SelectedItem.Model.Goals?.Count > 0)
			{
				GoalLayout.IsVisible = true;
				goalDescriptionLabelView.Text = SelectedItem.Model.Goals[0].GoalTitle;
			}
			else
			{
				GoalLayout.IsVisible = false;
			}
		}
		
		private void CommentEditor_Unfocused(object sender, FocusEventArgs e)
		{
			EmptySpaceLayout.IsVisible = false;
			EditorFrame.OutlineColor = (Color) Application.Current.Resources["BoxBorderColor"];
		}
		
		private async void CommentEditor_Focused(object sender, FocusEventArgs e)
		{
			
			// The scroll and highlight happen only while EmptySpaceLayout is hidden.
			if (!EmptySpaceLayout.IsVisible)
			{
				if (Device.RuntimePlatform == Device.Android)
				{
					// Scrolls to the bottom edge of the editor frame. For example, a frame at
					// absolute Y 140 with height 80 scrolls to 220.
					await MainScrollView.ScrollToAsync(0, GetAbosluteY(EditorFrame) + EditorFrame.Bounds.Height, false);
				}
				EditorFrame.OutlineColor = (Color) Application.Current.Resources["ColorPrimary"];
			}
		}

		/// <summary>
		/// Adds the element's Y to the Y of each ancestor that is a VisualElement, and stops at the
		/// first parent that is not one. For example, a frame at Y 40 in a stack at Y 100 on a page
		/// at Y 0 gives 140.
		/// </summary>
		private double GetAbosluteY(VisualElement element)
		{
			double absoluteY = 0;
			do
			{
				absoluteY += element.Y;
				element = element.Parent as VisualElement;
			} while (element != null);
			return absoluteY;
		}
		
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			

			// Hides the status bar through the platform service each time the page goes away.
			DependencyService.Get<IStatusBar>().HideStatusBar();
		}

		private async void NavigateQuestionToggle(object sender, EventArgs e)
		{
			var singleQuestionTogglePage = new SingleQuestionTogglePage();
			// The handler detaches itself when it fires, so the toggle page does not keep calling
			// back into this page.
			singleQuestionTogglePage.OnSingleQuestionToggelPageDisapear += OnSingleQuestionToggelPageDisapear;
			await Navigation.PushModalAsync(new NavigationPage(singleQuestionTogglePage));
		}
		
		public void OnSingleQuestionToggelPageDisapear(object sender, int answer)
		{
			((SingleQuestionTogglePage) sender).OnSingleQuestionToggelPageDisapear -= OnSingleQuestionToggelPageDisapear;
			ScoreGiven = answer;
			SetScoreImage();
		}
		
		private void CloseTapped(object sender, int answer)
		{
			Navigation.PopAsync();
		}

		private void SetScoreImage()
		{
            BindableProperties.SetTag(ButtonGiveCompliment, "Enabled");
			EditorView.IsVisible = true;
			ThreeDotsImageView.IsVisible = false;
			// Expects an effect already at index 0; on an empty effects list the indexer throws.
			ScoreLabelView.Effects.Remove(ScoreLabelView.Effects[0]);
			ScoreLabelView.Effects.Add(new Effects.CircleBackgroundEffect
			{
				BackgroundColor = Color.FromHex("#22E062"),
				Number = ScoreGiven,
				Dimension = 60
			});
			// A score outside 1 to 10, including the initial 0, leaves both labels unchanged.
			switch (ScoreGiven)
			{
				case 1:
					ScoreLabelView.Text = "1";
					ScoreBottomLabelView.Text = Translations.Translations.score_description_1;
					break;
				case 2:
					ScoreLabelView.Text = "2";
					ScoreBottomLabelView.Text = Translations.Translations.score_description_2;
					break;
				case 3:
					ScoreLabelView.Text = "3";
					ScoreBottomLabelView.Text = Translations.Translations.score_description_3;
					break;
				case 4:
					ScoreLabelView.Text = "4";
					ScoreBottomLabelView.Text = Translations.Translations.score_description_4;
					break;
				case 5:
					ScoreLabelView.Text = "5";
					ScoreBottomLabelView.Text = Translations.Translations.score_description_5;
					break;
				case 6:
					ScoreLabelView.Text = "6";
					ScoreBottomLabelView.Text = Translations.Translations.score_description_6;
					break;
				case 7:
					ScoreLabelView.Text = "7";
					ScoreBottomLabelView.Text = Translations.Translations.score_description_7;
					break;
				case 8:
					ScoreLabelView.Text = "8";
					ScoreBottomLabelView.Text = Translations.Translations.score_description_8;
					break;
				case 9:
					ScoreLabelView.Text = "9";
					ScoreBottomLabelView.Text = Translations.Translations.score_description_9;
					break;
				case 10:
					ScoreLabelView.Text = "10";
					ScoreBottomLabelView.Text = Translations.Translations.score_description_10;
					break;
			}
		}

		private async void ButtonGiveCompliment_Clicked(object sender, EventArgs e)
		{
            // Comparing the tag keeps a disabled-looking button from sending anything.
            if (string.Equals(BindableProperties.GetTag(ButtonGiveCompliment), "Enabled"))
            {
                await SendFeedBack();
            }
		}
		
		private async Task SendFeedBack()
		{
			DisplayActivityIndicator(Translations.Translations.LabelSending);
			// A null comment is sent as an empty string.
			var content = new HighFiveRequest<string, int, string, string, string>(SelectedItem.Model.Id,
				ScoreGiven, CommentEditor.Text ?? string.Empty, "" , "app");
			var result =
				await ServiceFactory.GetAdHocReviewService().PostRequest(content);
			HideActivityIndicator();
			if (result.Success())
			{
				// The pop and the push start together, so the sent page replaces this one on the
				// stack.
				await Task.WhenAll(
					Navigation.PopAsync(false),
					Navigation.PushAsync(new MessageSentPage(Translations.Translations.LabelYourFeedbackHasBeenSent,
						false, false)));
			}
			else
			{
				DisplayErrorBanner(result.ErrorMessage);
			}
		}

		void CloseTapped(object sender, EventArgs e)
		{
			
		}
	}
}
