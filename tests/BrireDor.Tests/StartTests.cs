using System.IO;
using AndroidHost;
using Xunit;

namespace BrireDor.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartWithoutStoredProfileShowsLoginPage()
        {
            using var phone = new Phone(Directory.CreateTempSubdirectory("briredor-device").FullName);

            var screen = phone.Show();

            Assert.Contains("page: LoginEmailPage", screen);
            Assert.Contains("  EntryEmail: CustomEntry", screen);
            Assert.Contains("  NextButton: ", screen);
        }
    }
}
