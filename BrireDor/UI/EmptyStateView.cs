/*
 * Shows a vertically centered image with a translated message beneath it. The constructor builds
 * the image and the title label once. Setting Type fires the bindable property's change callback,
 * which picks the label text from the Translations class. The callback runs only when the value
 * changes, so a view left at the default None never gets its label text assigned.
 */
using Xamarin.Forms;

namespace BrireDor.UI
{
    public class EmptyStateView : StackLayout
    {
        /// <summary>
        /// This is a field initializer, so the label exists before the constructor styles it and
        /// adds it as the second child.
        /// </summary>
        private readonly Label TitleLabel = new Label { HorizontalTextAlignment = TextAlignment.Center, Margin = new Thickness(35, 41, 35, 0) };

        public static readonly BindableProperty TypeProperty =
            BindableProperty.Create(nameof(Type), typeof(EmptyStateType), typeof(EmptyStateView), EmptyStateType.None,
                propertyChanged: (bindable, oldValue, newValue) => ((EmptyStateView)bindable).UpdateText());

        public EmptyStateType Type
        {
            get { return (EmptyStateType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        public EmptyStateView()
        {
            VerticalOptions = LayoutOptions.CenterAndExpand;
            // The style is looked up by key in the application resources. Construction throws if
            // Application.Current is null or the key is missing.
            TitleLabel.Style = (Style)Application.Current.Resources["LabelBlueTitleStyle"];
            Children.Add(new Image { Source = "Empty_state_messages" });
            Children.Add(TitleLabel);
        }

        private void UpdateText()
        {
            switch (Type)
            {
                case EmptyStateType.ReceivedOverview:
                    TitleLabel.Text = Translations.Translations.EmptyStateTextFeedbackReceived;
                    break;
                case EmptyStateType.OutgoingOverview:
                    TitleLabel.Text = Translations.Translations.EmptyStateTextFeedbackRequested;
                    break;
                case EmptyStateType.Compliments:
                    TitleLabel.Text = Translations.Translations.EmptyStateTextCompliments;
                    break;
                case EmptyStateType.Messages:
                    TitleLabel.Text = Translations.Translations.EmptyStateTextMessages;
                    break;
                // None and any unlisted value clear the text, so setting Type back to None blanks
                // the message.
                default:
                    TitleLabel.Text = string.Empty;
                    break;
            }
        }
    }
}
