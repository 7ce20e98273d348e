/*
 * Drives the app through PhoneSession command strings ("tap", "type", "row", "menu", "answer",
 * "photo", "refresh", "back") and asserts on the screen text each Run returns, as well as on the
 * shared backend's request log. The portfolio tests build portfolios through ChooseItems and
 * CreatePortfolio, then work the card menu and read the generated PDF from disk. The photo tests
 * write image bytes into PhoneSession.Folder and hand them to the simulated camera or library.
 * backend.Received() is called before the step under test, so that only that step's requests are
 * checked.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;
using static BrireDor.Tests.PhoneSession;

namespace BrireDor.Tests
{
    // Jobs that need more of the phone than typing and tapping a page: a tap inside a list row, the portfolio PDF, the camera
    // and gallery, pulling a list to refresh it.
    [Collection("backend")]
    public class DeviceJobTests
    {
        readonly Backend backend;

        public DeviceJobTests(Backend backend) => this.backend = backend;

        /// <summary>
        /// Logs in and dismisses the onboarding page with CancelButton, which leaves the overview.
        /// The caller owns the returned session and must dispose it.
        /// </summary>
        static PhoneSession AnnaOnOverview()
        {
            var session = new PhoneSession();
            session.LogInAsAnna("anna-pass");
            session.Run("tap CancelButton");
            return session;
        }

        /// <summary>
        /// Fixed image bytes used as the camera picture. The tests compare them byte for byte with
        /// what comes back, so they only need to stay the same between runs.
        /// </summary>
        static readonly byte[] CameraPicture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAADCAIAAAA7ljmRAAAAEElEQVR4nGP4z8AARww4OQD1MQv1NXv7ggAAAABJRU5ErkJggg==");

        // On PortfolioCreatePage: a portfolio of anna's items from January 2026 (the seed's year) on, less the given rows.
        static void ChooseItems(PhoneSession session, string title, params int[] removedRows)
        {
            session.Run("type TitleEditor " + title, "tap FromDateLayout");
            // Steps back from the current year to the seed's year. With the current year two past
            // it, PreviousYearButton is tapped twice; in the seed's year itself it is not tapped
            // at all.
            for (var year = DateTime.Now.Year; year > 2026; year--)
                session.Run("tap PreviousYearButton");
            session.Run("tap Month1");
            // Rows are removed from the highest index down, so that each removal leaves the
            // indices of the rows still to remove unchanged. Given rows 1 and 3, row 3 goes first
            // and then row 1.
            foreach (var row in removedRows.OrderByDescending(r => r))
                session.Run($"menu ReceivedOverviewListView {row} Remove");
        }

        /// <summary>
        /// Returns the screen shown after CreatePortfolioButton, which callers match against the
        /// card list.
        /// </summary>
        static string CreatePortfolio(PhoneSession session, string title, params int[] removedRows)
        {
            ChooseItems(session, title, removedRows);
            return session.Run("tap CreatePortfolioButton");
        }

        [Fact]
        public void PortfolioCardMenuSharesViewsEditsAndDeletes()
        {
            using var session = AnnaOnOverview();
            // Reaches PortfolioCreatePage, the page ChooseItems expects.
            session.Run("tap PlusButton", "tap PortfolioImageLayout", "tap CreatePortfolioButton");
            CreatePortfolio(session, "First");
            session.Run("tap Grid");
            var home = CreatePortfolio(session, "Second");
            // Both cards must be listed in creation order, with the first showing its Grid menu
            // icon.
            Assert.Matches(@"\[0\] First \|.*\n\s+Grid: Grid \[Portfolio_Verticaldots\]\n\s+\[1\] Second \|", home);
            backend.Received();

            // The trailing "Grid" taps that control inside row 0, which opens the card's action
            // sheet.
            var sheet = session.Run("tap PortfolioListView 0 Grid");
            Assert.Contains($"actionsheet:  |  | [{T("Label_share")}, {T("Label_ViewPortfolioPdf")}, {T("Label_Edit")}, {T("Label_delete")}, ", sheet);
            Assert.Matches(@"opened: share \S+\.pdf \(application/pdf\)", session.Run("answer " + T("Label_share")));
            // Each "back" leaves the view or editor opened by the previous answer, and then the
            // menu of card 0 is opened again.
            Assert.Matches(@"opened: view \S+\.pdf \(application/pdf\)", session.Run("back", "tap PortfolioListView 0 Grid", "answer " + T("Label_ViewPortfolioPdf")));
            Assert.Contains("TitleEditor: ExtendedEditorControl \"First\"", session.Run("back", "tap PortfolioListView 0 Grid", "answer " + T("Label_Edit")));

            // Deleting card 0 moves Second to index 0. Deleting again leaves no card, and the app
            // shows PortfolioEmptyPage.
            var oneLeft = session.Run("back", "tap PortfolioListView 0 Grid", "answer " + T("Label_delete"));
            Assert.Matches(@"\[0\] Second \|", oneLeft);
            Assert.DoesNotContain("[1]", oneLeft);
            Assert.Contains("page: PortfolioEmptyPage", session.Run("tap PortfolioListView 0 Grid", "answer " + T("Label_delete")));
            var received = backend.Received();
            Assert.Contains(received, l => l.StartsWith("POST ") && l.Contains("/track/portfolio-shared"));
            // Two deletions must give exactly two portfolio-deleted tracking posts.
            Assert.Equal(2, received.Count(l => l.StartsWith("POST ") && l.Contains("/track/portfolio-deleted")));
        }

        [Fact]
        public void PortfolioPdfHoldsItsTextsPageByPage()
        {
            using var session = AnnaOnOverview();
            // The description is typed before the log is drained, so only ChooseItems' requests
            // are checked below.
            session.Run("tap PlusButton", "tap PortfolioImageLayout", "tap CreatePortfolioButton", "type DescriptionEditor What I learned this year.");
            backend.Received();
            ChooseItems(session, "My year", 2);
            // Choosing January of the seed's year makes the app ask for received reviews from the
            // first of that month. The "to" value is not pinned because it depends on today's
            // date.
            Assert.Contains(backend.Received(), l => l.Contains("/ad-hoc-reviews?role=reviewee&from=2026-01-01&to="));
            // The first item's photo, taken and then gone from the phone before the PDF is made.
            var camera = Path.Combine(PhoneSession.Folder, "portfolio.png");
            File.WriteAllBytes(camera, CameraPicture);
            // "photo" queues the file for the simulated camera, "row ... 0" opens the first item,
            // and the take-a-photo answer puts its copy into PickedPhoto.
            var preview = session.Run("photo " + camera, "row ReceivedOverviewListView 0", "tap AddImageButton", "answer " + T("Label_TakeaPhoto"));
            // Groups[1] is the path shown in brackets on the preview; that file is the one
            // removed.
            File.Delete(Regex.Match(preview, @"PickedPhoto: Image \[(\S+)\]").Groups[1].Value);
            session.Run("back", "tap CreatePortfolioButton");

            // Tapping row 0 of the portfolio list opens the PDF, and its path is taken from the
            // "opened: view" line.
            var pdf = File.ReadAllText(Regex.Match(session.Run("row PortfolioListView 0"), @"opened: view (\S+\.pdf)").Groups[1].Value);
            // Each content stream between "stream" and "endstream" counts as one page. Its "(...)
            // Tj" text operators are joined with spaces, so that text drawn in pieces can still be
            // matched.
            var pages = Regex.Matches(pdf, @"stream\n(.*?)endstream", RegexOptions.Singleline)
                .Select(page => string.Join(" ", Regex.Matches(page.Groups[1].Value, @"\((.*)\) Tj").Select(text => text.Groups[1].Value))).ToList();

            // The asserts expect the title page, then a page with the description and period, then
            // one page per item in list order.
            Assert.Equal(4, pages.Count);
            Assert.Contains("My year", pages[0]);
            Assert.Contains(T("Label_by") + " Anna Jansen", pages[0]);
            Assert.Contains("What I learned this year.", pages[1]);
            // The period text is built from the January of the seed's year and the current month,
            // both as "MMMM yyyy".
            Assert.Contains(string.Format(T("Label_Feedback_Between"), new DateTime(2026, 1, 1).ToString("MMMM yyyy"), DateTime.Now.ToString("MMMM yyyy")), pages[1]);
            Assert.Contains("Great demo yesterday!", pages[2]);
            Assert.Contains("How did the workshop go?", pages[3]);
            // Removes the portfolio made here; the assert checks that none is left.
            Assert.Contains("page: PortfolioEmptyPage", session.Run("back", "tap PortfolioListView 0 Grid", "answer " + T("Label_delete")));
        }

        [Fact]
        public void ProfilePhotoFromCameraOrLibraryBecomesTheAvatar()
        {
            using var session = AnnaOnOverview();
            var camera = Path.Combine(PhoneSession.Folder, "camera.png");
            var library = Path.Combine(PhoneSession.Folder, "library.png");
            File.WriteAllBytes(camera, CameraPicture);
            // A second picture whose bytes differ from the camera's, so that the two uploads can
            // be told apart.
            File.WriteAllBytes(library, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAUAAAAFCAIAAAACDbGyAAAAEElEQVR4nGNgYPiPiijjAwDLrhjoKBPeTQAAAABJRU5ErkJggg=="));
            // The avatar URL is read once on the profile page; later downloads of that same URL
            // must return the new bytes.
            var avatar = Regex.Match(session.Run("tap StackLayout2"), @"ProfileAvatar: CircleImage \[(\S+)\]").Groups[1].Value;
            backend.Received();

            session.Run("photo " + camera, "tap ProfileAvatar", "answer " + T("Label_TakeaPhoto"));
            // The camera upload is a PUT of the file's bytes as base64 in a JSON body, for user
            // u1.
            Assert.Contains(backend.Received(), l => l.StartsWith("PUT ") && l.EndsWith("/avatars/u1 {\"avatar\":\"" + Convert.ToBase64String(File.ReadAllBytes(camera)) + "\"}"));
            Assert.Equal(File.ReadAllBytes(camera), Download(avatar));

            session.Run("photo " + library, "tap ProfileAvatar", "answer " + T("Lable_Chooselibrary"));
            // "Lable_Chooselibrary" is the resource key as it is spelled.
            Assert.Equal(File.ReadAllBytes(library), Download(avatar));
        }

        /// <summary>
        /// Sends a GET synchronously and returns the response body's bytes; the status code is not
        /// checked.
        /// </summary>
        static byte[] Download(string url)
        {
            using var http = new HttpClient();
            using var bytes = new MemoryStream();
            http.Send(new HttpRequestMessage(HttpMethod.Get, url)).Content.ReadAsStream().CopyTo(bytes);
            return bytes.ToArray();
        }

        [Fact]
        public void PullingTheOverviewListsAJustSentRequest()
        {
            using var session = new PhoneSession();
            // Logs in as a second seeded user and skips onboarding with CancelButton.
            session.Run("type EntryEmail dirk@acme.test", "type EntryPassword dirk-pass", "tap ButtonLogin", "tap CancelButton");
            var waiting = string.Format(T("Label_Waitingforfeedback"), "Bram de Boer");
            // Counts the lines that say the request to this reviewer is still waiting, using the
            // localized format with the reviewer's name filled in.
            var before = Regex.Matches(session.Run("tap OutgoingTab"), waiting).Count;

            // Finds the reviewer by search, picks the first hit, types the question, sends it and
            // confirms.
            session.Run("tap PlusButton", "tap CenterImageLayout", "tap LabelPlaceholder", "type EntrySearch Bram", "row PeopleListView 0", "tap ButtonChoose", "tap ButtonNext",
                "type EditorSearch How was my talk?", "tap ButtonNext", "tap ButtonSend", "tap ButtonOk");

            // Pulling to refresh must show exactly one more waiting line; with 2 before, there
            // must be 3.
            Assert.Equal(before + 1, Regex.Matches(session.Run("refresh OverviewListView"), waiting).Count);
            Assert.Contains(backend.Received(), l => l.StartsWith("POST ") && l.Contains("How was my talk?"));
        }
    }
}
