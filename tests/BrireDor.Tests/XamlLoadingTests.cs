/*
 * Loads the app's XAML into a new Application before each test, then builds real controls and
 * pages. It checks that named fields, styles from app resources, item-template converters and
 * event handlers come out as the markup describes. A recursive walk over logical children lets
 * assertions search whole page and cell trees. A second class reads the x:Class of every embedded
 * XAML resource except App's. It builds each of those views inside a logged-in phone session and
 * passes only if the view ends up with logical children.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using BrireDor.Helpers;
using BrireDor.Models;
using BrireDor.Models.Temp;
using BrireDor.Services.DataProviders;
using BrireDor.Screens.GiveFeedback;
using BrireDor.Screens.Portfolio;
using BrireDor.Translations;
using BrireDor.UI;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xunit;

namespace BrireDor.Tests
{
    public class XamlLoadingTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with a fresh Application
        /// that has App's markup loaded.
        /// </summary>
        public XamlLoadingTests()
        {
            new Application().LoadFromXaml(typeof(App));
        }

        /// <summary>
        /// Pre-order and depth-first: each child comes before its own descendants, and the starting
        /// element is left out.
        /// </summary>
        static IEnumerable<Element> Tree(Element element) => element.LogicalChildren.SelectMany(c => new[] { c }.Concat(Tree(c)));

        /// <summary>
        /// The images argument sets how many overview items the portfolio gets, with paths
        /// image0.jpg, image1.jpg and so on; a value of 0 gives an empty list.
        /// </summary>
        static PortfolioItem Portfolio(int id, int images) => new PortfolioItem
        {
            ID = id,
            Title = "Portfolio " + id,
            PortfolioOverviewItems = new ObservableCollection<ListViewItem<OverviewItem>>(
                Enumerable.Range(0, images).Select(i => new ListViewItem<OverviewItem> { PortfolioImagePath = $"image{i}.jpg" })),
        };

        [Fact]
        public void NamedFieldsAreTheLoadedElements()
        {
            // The label colour, the icon file and the column count come from the tabbar's markup
            // and its handling of ActiveTab.
            var tabbar = new Tabbar { ActiveTab = "FeedbackOverview" };

            Assert.Equal(Color.FromHex("#2E6BE6"), tabbar.FindByName<Label>("FeedBackTabLabel").TextColor);
            Assert.Equal("TabbarIcon_overview_active", ((FileImageSource)tabbar.FindByName<Image>("FeedBackTabImage").Source).File);
            Assert.Equal(4, tabbar.ColumnDefinitions.Count);
        }

        [Fact]
        public void StaticResourceStyleFromAppIsApplied()
        {
            // An empty list is enough here: the back button's image and width come from a style,
            // not from any item.
            var page = new PortfolioHomePage(new List<PortfolioItem>());

            var back = page.FindByName<Button>("BackButton");
            Assert.Equal("Arrow_back", back.Image.File);
            Assert.Equal(30, back.WidthRequest);
        }

        [Fact]
        public void ItemTemplateBuildsARowPerItemThroughTheConverters()
        {
            var page = new PortfolioHomePage(new List<PortfolioItem> { Portfolio(1, 5), Portfolio(2, 1) });

            var cells = page.FindByName<ListView>("PortfolioListView").GetCells();

            // One cell per item. The five-image portfolio gets a "+2" label, and the one-image
            // cell gets no label that starts with "+".
            Assert.Equal(2, cells.Count);
            Assert.Equal("Portfolio 2", cells[1].FindByName<Label>("TitleName").Text);
            Assert.Contains(Tree(cells[0]).OfType<Label>(), l => l.Text == "+2");
            Assert.DoesNotContain(Tree(cells[1]).OfType<Label>(), l => l.Text?.StartsWith("+") == true);
            // image1.jpg must show in an image that spans four grid columns.
            Assert.Contains(Tree(cells[0]).OfType<Image>(), i => (i.Source as FileImageSource)?.File == "image1.jpg" && (int)i.GetValue(Grid.ColumnSpanProperty) == 4);
            // With a null value and parameter "0", the path converter returns an empty string.
            Assert.Equal("", new Converters.PortfolioImagePathConverter().Convert(null, typeof(ImageSource), "0", null));
        }

        [Fact]
        public void HandlerInTemplateIsWiredToThePage()
        {
            var page = new PortfolioHomePage(new List<PortfolioItem> { Portfolio(7, 0) });
            var cell = page.FindByName<ListView>("PortfolioListView").GetCells().Single();
            // Only one grid in the cell has a gesture recognizer, and tapping it must reach the
            // page's handler.
            var dots = Tree(cell).OfType<Grid>().Single(g => g.GestureRecognizers.Count > 0);

            ((TapGestureRecognizer)dots.GestureRecognizers[0]).SendTapped(dots);

            // The tap opens an action sheet that offers the translated PDF option. Answering with
            // its last button completes the pending dialog.
            var sheet = Dialogs.Current;
            Assert.Equal("actionsheet", sheet.Kind);
            Assert.Contains(new TranslateExtension { Text = "Label_ViewPortfolioPdf" }.ProvideValue(null), sheet.Buttons);
            sheet.Answer(sheet.Buttons.Last());
        }

        [Fact]
        public void PageEventAttributeCallsTheCodeBehind()
        {
            // The next button starts tagged Disabled. Typing into the page's only entry must run
            // the code-behind handler, which enables the button and recolours it.
            var page = new FeedbackAboutPage(new GiveFeedbackMessage());
            var next = page.FindByName<Button>("NextButton");
            Assert.Equal("Disabled", next.GetTag());

            Tree(page).OfType<Entry>().Single().Text = "Teamwork";

            Assert.Equal("Enabled", next.GetTag());
            Assert.Equal(Color.FromHex("#2E6BE6"), next.BackgroundColor);
        }
    }
}

namespace BrireDor.Tests
{
    /// <summary>
    /// Belongs to the backend collection. The constructor takes the shared fixture but does not
    /// keep it.
    /// </summary>
    [Collection("backend")]
    public class EveryViewTests
    {
        public EveryViewTests(Backend backend) { }

        /// <summary>
        /// Each root x:Class value becomes one theory case, and App is left out.
        /// </summary>
        public static IEnumerable<object[]> XamlClasses() => typeof(App).Assembly.GetManifestResourceNames()
            .Where(n => n.EndsWith(".xaml"))
            .Select(n => XDocument.Load(typeof(App).Assembly.GetManifestResourceStream(n)).Root
                .Attribute(XName.Get("Class", "http://schemas.microsoft.com/winfx/2009/xaml")).Value)
            .Where(c => c != typeof(App).FullName)
            .Select(c => new object[] { c });

        // Pages that show an item get the logged-in user's first one; the sign-in page the environment with single sign-on.
        static object Argument(Type type) =>
            type == typeof(string) ? "" :
            type == typeof(Feedback) ? new ReceivedFeedbackDataProvider().GetAll().Result[0] :
            type == typeof(Compliment) ? new ReceivedComplimentDataProvider().GetAll().Result[0] :
            type == typeof(Models.Environment) ? new EnvironmentDataProvider("anna@acme.test").GetAll().Result.Single(e => e.Authentication.SSO != null) :
            type.IsValueType ? Activator.CreateInstance(type) :
            typeof(Delegate).IsAssignableFrom(type) ? Expression.Lambda(type, Expression.Empty(),
                type.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType))).Compile() :
            type.IsAbstract || type.IsInterface ? null : Activator.CreateInstance(type);

        [Theory]
        [MemberData(nameof(XamlClasses))]
        public void EveryViewConstructsAndLoadsItsXamlForALoggedInUser(string className)
        {
            using var session = new PhoneSession();
            // The test logs in first so the pages and the data providers used for arguments run as
            // this user.
            session.LogInAsAnna("anna-pass");
            // Picks the constructor with the fewest parameters. Each parameter gets a synthesized
            // value from Argument, such as a do-nothing delegate or null for abstract and
            // interface types.
            var constructor = typeof(App).Assembly.GetType(className).GetConstructors().OrderBy(c => c.GetParameters().Length).First();

            var arguments = constructor.GetParameters().Select(p => Argument(p.ParameterType)).ToArray();
            Element view = null;

            // Construction runs inside the phone session's Run, and afterwards the view must have
            // at least one logical child to show its markup loaded.
            session.Phone.Run(() => view = (Element)constructor.Invoke(arguments));

            Assert.NotEmpty(view.LogicalChildren);
        }
    }
}
