using Xunit;
using static BrireDor.Tests.PhoneSession;

namespace BrireDor.Tests
{
    [Collection("backend")]
    public class ComplimentsAndPortfolioTests
    {
        readonly Backend backend;

        public ComplimentsAndPortfolioTests(Backend backend) => this.backend = backend;

        [Fact]
        public void ComplimentsTabListsReceivedComplimentsAndGivenFeedback()
        {
            using (var session = new PhoneSession())
            {
                session.LogInAsAnna("anna-pass");
                // Empties the request log of the login traffic, so the assertion below finds the
                // compliments request only if opening the tab sent it.
                backend.Received();
                var compliments = session.Run("tap CancelButton", "tap StackLayout");
                // Expects Bram's compliment at index 0 and Carla's at index 1, each row laid out
                // as name, text and further fields separated by bars.
                Assert.Matches(@"\[0\] Bram de Boer \| Great demo yesterday! \|.*\n\s+\[1\] Carla Smit \| Thanks for helping me out\. \|", compliments);
                Assert.Contains(backend.Received(), l => l.EndsWith("/api/1.0.0/compliments "));
            }
            // Carla gave Anna feedback, so her give-feedback tab lists Anna with the received
            // label, and opening that row leads to the compliments overview page.
            using (var session = new PhoneSession())
            {
                session.Run("type EntryEmail carla@acme.test", "type EntryPassword carla-pass", "tap ButtonLogin", "tap CancelButton");
                var given = session.Run("tap StackLayout", "tap GiveFeedbackTab");
                Assert.Matches($@"\[0\] Anna Jansen \| {T("Label_HasReceivedFeedback")} \|", given);
                Assert.Contains("page: GiveFeedbackComplimentsOverview", session.Run("row ListView 0"));
            }
        }

        [Fact]
        public void CreatePdfWithAnEmptyTitleOrWithoutTheAvatarIsRefused()
        {
            using var session = new PhoneSession();
            session.LogInAsAnna("anna-pass");

            var screen = session.Run("tap CancelButton", "tap PlusButton", "tap PortfolioImageLayout", "tap CreatePortfolioButton", "tap FromDateLayout", "tap Month1", "tap CreatePortfolioButton");

            Assert.Contains($"TitleEditor: ExtendedEditorControl \"\" (placeholder \"{T("Label_YourTitle")}\")", screen);
            Assert.Contains("banner: " + T("ErrorMessagePortfolioTitle"), screen);
            Assert.Contains("page: PortfolioCreatePage", screen);

            // The avatar that the PDF shows cannot be fetched.
            Models.Profile.Current().AvatarURI = "https://127.0.0.1:1/avatars/u1";
            // With a title typed, the create tap is expected to fail on the avatar instead, and
            // the app stays on PortfolioCreatePage.
            screen = session.Run("type TitleEditor My year", "tap CreatePortfolioButton");

            Assert.Contains("banner: " + T("InternalError"), screen);
            Assert.Contains("page: PortfolioCreatePage", screen);
        }
    }
}
