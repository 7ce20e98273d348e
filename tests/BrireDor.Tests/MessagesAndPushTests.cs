/*
 * Runs three phone flows against the shared backend: a questionnaire choice that stops at its
 * maximum, opening the first of two compliment notifications, and deleting the push token when the
 * session ends. Each flow logs in with LogInAsAnna and then asserts on the screen or on the
 * request log.
 */
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrireDor.Services.DataProviders;
using Xunit;

namespace BrireDor.Tests
{
    [Collection("backend")]
    public class MessagesAndPushTests
    {
        readonly Backend backend;

        public MessagesAndPushTests(Backend backend) => this.backend = backend;

        [Fact]
        public void QuestionnaireAnswerKeepsToTheMostChoicesAllowed()
        {
            using var session = new PhoneSession();
            session.LogInAsAnna("anna-pass");
            Assert.Contains("page: QuestionnarieFeedbackPage", session.Run("tap CancelButton", "tap MessagesTab", "row ListView 0"));

            // "What are my strengths?" takes at most three of its four choices.
            var screen = session.Run("tap StackLayout4", "tap StackLayout5", "tap StackLayout6", "tap StackLayout7");

            Assert.Contains("StackLayout6: StackLayout [Checkbox_checked] \"Presenting\"", screen);
            Assert.Contains("StackLayout7: StackLayout [Checkbox] \"Writing\"", screen);
        }

        [Fact]
        public void OlderNotificationOpensItsOwnCompliment()
        {
            using var session = new PhoneSession();
            session.LogInAsAnna("anna-pass");
            // Counts the notifications already posted, so that the first of the two pushes gets
            // index "posted". With 3 earlier notifications the pushes are 3 and 4, and
            // "notification 3" opens c1.
            var posted = Regex.Matches(session.Run("tap CancelButton"), @"notification \d+:").Count;

            session.Run("push {\"id\":\"c1\",\"title\":\"Compliment\",\"body\":\"From Bram\",\"type\":\"compliment_received\"}",
                "push {\"id\":\"c2\",\"title\":\"Compliment\",\"body\":\"From Carla\",\"type\":\"compliment_received\"}");
            var screen = session.Run("notification " + posted);

            Assert.Contains("page: ComplimentDetail", screen);
            // The comment is shown inside typographic quotes.
            Assert.Contains("LabelComment: Label \"“Great demo yesterday!”\"", screen);
        }

        [Fact]
        public void PushTokenRefreshedWhileLoggedInIsRemovedAtLogout()
        {
            using (var session = new PhoneSession())
            {
                session.LogInAsAnna("anna-pass");
                Task refresh = null;
                // The token update is started on the phone. Empty actions then run on the phone
                // until the task finishes, so it is complete before the log is drained.
                session.Phone.Run(() => refresh = new PushNotificationTokenService().UpdatePushNotificationToken(Firebase.Iid.FirebaseInstanceId.Instance.Token));
                while (!refresh.IsCompleted)
                    session.Phone.Run(() => { });
                // Drained inside the using block, so that the request log read after it holds only
                // what disposing the session sent.
                backend.Received();
            }

            // Disposing the session at the end of the using block must send a DELETE for the push
            // token.
            Assert.Contains(backend.Received(), l => Regex.IsMatch(l, @"^DELETE \S+/api/1\.0\.0/pushtokens/\w+"));
        }
    }
}
