/*
 * Bottom tab bar Grid that highlights the tab named by ActiveTab. It also switches the Messages
 * icon between plain and dot variants using a static flag shared by every instance. Setting
 * ActiveTab, including through a binding, runs UpdateActiveTab, which colors the active tab from
 * application color resources. Tap handlers replace the whole navigation stack with the chosen
 * page unless that page type is already on top.
 */
using System;
using System.Linq;
using BrireDor.Screens.Compliments;
using BrireDor.Screens.Feedback;
using BrireDor.Screens.Messages;
using BrireDor.Screens.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrireDor.UI
{
    public partial class Tabbar : Grid
    {
        /// <summary>
        /// With the empty default, UpdateActiveTab matches no case and leaves every tab as styled
        /// in XAML.
        /// </summary>
        public static readonly BindableProperty ActiveTabProperty = BindableProperty.Create(
          "ActiveTab", typeof(string), typeof(Tabbar), "", BindingMode.OneWay,
          null, HandleBindingPropertyChangedDelegate);

        public double TabbarHeight { get; set; }

        public string ActiveTab
        {
            get { return (string)GetValue(ActiveTabProperty); }
            set { SetValue(ActiveTabProperty, value); }
        }

        /// <summary>
        /// Static, so a value set through any Tabbar carries over to tabbars created later, which
        /// read it during initialisation.
        /// </summary>
        public static bool IsMessagesExist { get; set; }

        public Tabbar()
        {
            IntialiseTabbar(true);
        }
        public Tabbar(bool isIncludeSafeArea)
        {
            IntialiseTabbar(isIncludeSafeArea);
        }

        private void IntialiseTabbar(bool isIncludeSafeArea)
        {
            BindingContext = this;
            InitializeComponent();
            TabbarHeight = 60;
            // Reapplies the shared flag so a new instance shows the same Messages icon as earlier
            // ones.
            SetTabberMessageIcon(IsMessagesExist);
            UpdateActiveTab();
        }

        public void SetTabberMessageIcon(bool isMessagesExist)
        {
            IsMessagesExist = isMessagesExist;
            // The active Messages tab uses the _active image variants, so the dot choice must also
            // follow the current tab.
            if (string.Equals(ActiveTab, "MessagesOverview"))
            {
                MessagesTabImage.Source = IsMessagesExist ? "TabberIconMessages_dot_active" : "TabberIconMessages_active";
                return;
            }

            MessagesTabImage.Source = IsMessagesExist ? "TabberIconMessages_dot" : "TabberIconMessages";
        }

        void NavigateToFeedBack(object sender, System.EventArgs e)
        {
            // An empty stack leaves no root to insert before, so the tap is ignored.
            if (Navigation.NavigationStack.Count() == 0)
                return;

            // Skipped when FeedbackOverview is already on top, so tapping the current tab does not
            // rebuild it.
            if(Navigation.NavigationStack.Last().GetType()!=typeof(FeedbackOverview))
                Navigate(new FeedbackOverview(""));
        }

        void NavigateToCompliments(object sender, System.EventArgs e)
        {
            if (Navigation.NavigationStack.Count() == 0)
                return;

            if (Navigation.NavigationStack.Last().GetType() != typeof(GiveFeedbackComplimentsOverview))
                Navigate(new GiveFeedbackComplimentsOverview());
        }

        void NavigateToSettings(object sender, System.EventArgs e)
        {
            if (Navigation.NavigationStack.Count() == 0)
                return;

            if (Navigation.NavigationStack.Last().GetType() != typeof(Settings))
                Navigate(new Settings());
        }

        void NavigateToMessages(object sender, System.EventArgs e)
        {
            if (Navigation.NavigationStack.Count() == 0)
                return;

            if (Navigation.NavigationStack.Last().GetType() != typeof(MessagesOverview))
                Navigate(new MessagesOverview());
        }

        void Navigate(Xamarin.Forms.Page newPage)
        {
            if (newPage != null)
            {
                // Inserting below the current root and then popping to root leaves newPage as the
                // only page; the pop is not awaited and runs without animation.
                Navigation.InsertPageBefore(newPage, Navigation.NavigationStack.First());
                Navigation.PopToRootAsync(false);
            }
        }

        private static void HandleBindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue)
        {
            var tabbar = ((Tabbar)bindable);
            tabbar.ActiveTab = newValue.ToString();
            // Refreshes the highlight when ActiveTab changes after construction, such as from a
            // binding.
            tabbar.UpdateActiveTab();
        }

        void UpdateActiveTab()
        {
            Color gray = Color.Gray;
            object resource;
            // Falls back to Gray and BlueViolet when a resource is missing or is not exactly of
            // type Color.
            Application.Current.Resources.TryGetValue("ColorTextSecondary", out resource);
            if (resource != null && resource.GetType() == typeof(Color))
                gray = (Color)resource;

            Color color = Color.BlueViolet;
            object resource1;
            Application.Current.Resources.TryGetValue("ColorPrimary", out resource1);
            if (resource1 != null && resource1.GetType() == typeof(Color))
                color = (Color)resource1;

            // Only these two tab names are highlighted; any other value returns without touching
            // any tab.
            switch (ActiveTab)
            {
                case "FeedbackOverview":
                    FeedBackTabLabel.TextColor = color;
                    FeedBackTabImage.Source = "TabbarIcon_overview_active";
                    break;
                case "MessagesOverview":
                    MessagesTabLabel.TextColor = color;
                    MessagesTabImage.Source = IsMessagesExist ? "TabberIconMessages_dot_active" : "TabberIconMessages_active";
                    break;
                default:
                    return;
            }
        }
    }
}
