/*
 * Runs end-to-end login flows on a PhoneSession against the shared backend: choosing an
 * environment by email, password and two-factor sign-in, single sign-on, password reset, error
 * messages, and logging out once the session cookie stops working. Success shows in the screen
 * dump and in Models.Profile.Current(), and each failure path must leave that null. One test
 * reaches into the login page by reflection to change its state partway through the flow.
 */
using System.Net;
using System.Reflection;
using BrireDor.Storage;
using Xunit;
using static BrireDor.Tests.PhoneSession;

namespace BrireDor.Tests
{
    [Collection("backend")]
    public class LoginTests
    {
        readonly Backend backend;

        public LoginTests(Backend backend) => this.backend = backend;

        [Fact]
        public void LoginThroughEnvironmentChoiceAndOnboardingShowsReceivedItems()
        {
            using var session = new PhoneSession();
            // Drains earlier requests so that the login POST found below comes from this test.
            backend.Received();

            var choice = session.Run("type EntryEmail anna@acme.test", "tap NextButton");
            // The email belongs to two environments, listed as organisation | host with the test's
            // own ports.
            Assert.Matches(@"\[0\] Acme \| 127\.0\.0\.1:\d+\n\s+\[1\] Acme Academy \| localhost:\d+", choice);

            var password = session.Run("row EnvironMentListView 0");
            // Picking row 0 shows an empty password field that has a placeholder, and a login
            // button; their texts are not pinned.
            Assert.Matches("EntryPassword: CustomEntry \"\" \\(placeholder \"[^\"]+\"\\)\n", password);
            Assert.Matches("ButtonLogin: Button \"[^\"]+\"\n", password);

            Assert.Contains("page: OnBoardingPage", session.Run("type EntryPassword anna-pass", "tap ButtonLogin"));
            // Three taps of RightLabel move through onboarding to the overview.
            var overview = session.Run("tap RightLabel", "tap RightLabel", "tap RightLabel");

            Assert.Contains("page: FeedbackOverview", overview);
            // The received compliments and feedback must appear in this order, each with its
            // sender and text.
            Assert.Matches(@"\[0\] Bram de Boer \| Great demo yesterday! \|.*\n\s+\[1\] Carla Smit \| How did the workshop go\? \|.*\n\s+\[2\] Bram de Boer \| Project review \|.*\n\s+\[3\] Carla Smit \| Thanks for helping me out\.", overview);
            // The login is a POST of email and password as JSON to the chosen environment on
            // 127.0.0.1.
            Assert.Contains(backend.Received(), l => l.StartsWith("POST 127.0.0.1:") && l.EndsWith("/api/login {\"email\":\"anna@acme.test\",\"password\":\"anna-pass\"}"));
        }

        [Fact]
        public void UnknownEmailAndWrongPasswordShowTheirErrors()
        {
            using var session = new PhoneSession();

            var unknown = session.Run("type EntryEmail nobody@acme.test", "tap NextButton");
            // "ErrorMessagEmailNotExist" is the resource key as it is spelled.
            Assert.Contains($"ErrorLabelView: Label \"{T("ErrorMessagEmailNotExist")}\"\n", unknown);

            // LogInAsAnna with a wrong password returns the screen, which stays on LoginEmailPage
            // with the credentials error.
            var wrong = session.LogInAsAnna("guess");
            Assert.Contains("page: LoginEmailPage", wrong);
            Assert.Contains($"PasswordErrorLabelView: Label \"{T("ErrorMessageLoginInvalidCredentials")}\"\n", wrong);
            Assert.Null(Models.Profile.Current());
        }

        [Fact]
        public void ProfileThatCannotBeFetchedAfterTheLoginIsNotStored()
        {
            using var session = new PhoneSession();
            session.Run("type EntryEmail anna@acme.test", "tap NextButton", "row EnvironMentListView 0", "type EntryPassword anna-pass");
            // The private field selectedEnvironment and the private method NavigateToHomeScreen
            // are reached by name, so renaming either one breaks this test.
            var page = ((Xamarin.Forms.NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage;
            // The credentials were accepted; then the environment stops answering, before the profile request.
            var environment = (Models.Environment)page.GetType().GetField("selectedEnvironment", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
            // Changing Host on the same object the page holds sends the page's next request to the
            // unreachable address.
            environment.Host = "127.0.0.1:1";

            // Phone.Run runs the call on the phone; the invoke carries on as if the login had just
            // been accepted.
            session.Phone.Run(() => page.GetType().GetMethod("NavigateToHomeScreen", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, null));

            // Show returns the current screen without running any command.
            var screen = session.Phone.Show();
            Assert.Contains("page: LoginEmailPage", screen);
            Assert.Contains("banner: " + T("InternalError"), screen);
            Assert.Null(Models.Profile.Current());
        }

        [Fact]
        public void TwoFactorLoginAsksForTheCodeUntilItIsRight()
        {
            using var session = new PhoneSession();

            // This account has two-factor login, so after the password the app prompts for a code.
            var prompt = session.Run("type EntryEmail bram@acme.test", "type EntryPassword bram-pass", "tap ButtonLogin");
            Assert.Contains($"prompt:  | {T("Login2faDescription")} |", prompt);

            // A wrong code gives an alert with retry and cancel, retry brings the prompt back, and
            // 123456 is the code the backend accepts.
            Assert.Contains($"alert: 2FA Login | {T("Login2faError")} | [{T("common_retry")}, {T("common_cancel")}]", session.Run("answer 000000"));
            Assert.Contains($"prompt:  | {T("Login2faDescription")} |", session.Run("answer " + T("common_retry")));

            Assert.Contains("page: OnBoardingPage", session.Run("answer 123456"));
            Assert.Equal("Bram de Boer", Models.Profile.Current().Name);
        }

        [Fact]
        public void SsoLoginTakesTheSessionCookieFromTheSignInPage()
        {
            using var session = new PhoneSession();
            backend.Received();

            // Row 1 is the environment on localhost. Its sign-on button completes the login
            // without a password being typed.
            var onboarding = session.Run("type EntryEmail anna@acme.test", "tap NextButton", "row EnvironMentListView 1", "tap ButtonMicrosoftLoginLayout");
            Assert.Contains("page: OnBoardingPage", onboarding);
            Assert.Contains("page: FeedbackOverview", session.Run("tap CancelButton"));

            Assert.Equal("Anna Jansen", Models.Profile.Current().Name);
            var received = backend.Received();
            // The email arrives URL-encoded, and the profile is then fetched from the same host.
            Assert.Contains(received, l => l.StartsWith("GET localhost:") && l.Contains("/sso/authorize?email=anna%40acme.test"));
            Assert.Contains(received, l => l.StartsWith("GET localhost:") && l.Contains("/api/1.0.0/profile"));
        }

        [Fact]
        public void PasswordResetForAnUnknownEmailFails()
        {
            using var session = new PhoneSession();
            // Reaches the reset page through environment 0, then drains the log so that only the
            // reset request is checked.
            session.Run("type EntryEmail anna@acme.test", "tap NextButton", "row EnvironMentListView 0", "tap ButtonForgotPassword");
            backend.Received();

            var screen = session.Run("type EntryEmail nobody@acme.test", "tap ButtonResetPassword");

            Assert.Contains("page: PasswordReset", screen);
            Assert.Contains("banner: " + T("ErrorMessagePasswordResetFailed"), screen);
            var received = backend.Received();
            Assert.Contains(received, l => l.Contains("/api/1.0.0/password-reset {\"email\":\"nobody@acme.test\""));
            // No "mail to" line may be logged, so no reset mail goes out for the unknown address.
            Assert.DoesNotContain(received, l => l.StartsWith("mail to"));
        }

        [Fact]
        public void CallWithExpiredSessionLogsOut()
        {
            using var session = new PhoneSession();
            session.LogInAsAnna("anna-pass");
            session.Run("tap CancelButton");
            var cookies = CookieStorage.RetrieveCookies();
            // Every stored cookie gets the value "expired", so the next call carries a session the
            // backend refuses.
            foreach (Cookie cookie in cookies.GetAllCookies())
                cookie.Value = "expired";
            CookieStorage.StoreCookies(cookies);
            backend.Received();

            var screen = session.Run("tap MessagesTab");

            Assert.Contains("page: LoginEmailPage", screen);
            Assert.Null(Models.Profile.Current());
            // The refused call is the reviewer-requests fetch made when the messages tab opens.
            Assert.Contains(backend.Received(), l => l.Contains("/ad-hoc-requests?role=reviewer"));
        }
    }
}
