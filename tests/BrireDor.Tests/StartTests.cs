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
            var device = Directory.CreateTempSubdirectory("briredor-device").FullName;
            try
            {
                using var phone = new Phone(device);

                var screen = phone.Show();

                Assert.Contains("page: LoginEmailPage", screen);
                Assert.Contains("  EntryEmail: CustomEntry", screen);
                Assert.Contains("  NextButton: ", screen);
            }
            finally
            {
                Directory.Delete(device, true);
            }
        }
    }
}
