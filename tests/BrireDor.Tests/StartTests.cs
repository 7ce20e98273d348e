/*
 * Checks that a new phone session with no stored profile renders the login email page with its
 * email entry and next button.
 */
using Xunit;

namespace BrireDor.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartWithoutStoredProfileShowsLoginPage()
        {
            using var session = new PhoneSession();

            var screen = session.Phone.Show();

            Assert.Contains("page: LoginEmailPage", screen);
            Assert.Contains("  EntryEmail: CustomEntry", screen);
            Assert.Contains("  NextButton: ", screen);
        }
    }
}
