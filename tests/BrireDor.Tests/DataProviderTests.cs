/*
 * Logs in through a PhoneSession, runs each data provider's GetAll against the shared backend and
 * compares the returned Id lists with the seeded rows. It then points the current profile at a
 * host the test treats as unreachable and runs every provider again. Providers marked Stored must
 * return the same rows from local storage, while the others must return null. The original host is
 * put back in a finally block so that later tests in the "backend" collection still reach the
 * server.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using BrireDor.Models;
using BrireDor.Services.DataProviders;
using Xunit;

namespace BrireDor.Tests
{
    [Collection("backend")]
    public class DataProviderTests
    {
        readonly Backend backend;

        public DataProviderTests(Backend backend) => this.backend = backend;

        /// <summary>
        /// Reads each item's Id by reflection, so providers with different item types compare as
        /// one space-joined string. A null list stays null, which keeps "no result" apart from an
        /// empty list, which gives "".
        /// </summary>
        static string Ids(IList items) => items == null ? null : string.Join(" ", items.Cast<object>().Select(i => i.GetType().GetProperty("Id").GetValue(i)));

        [Fact]
        public async Task ProvidersFetchFromBackendAndFallBackToStoredRowsWhenItIsUnreachable()
        {
            using var session = new PhoneSession();
            session.LogInAsAnna("anna-pass");
            // Given compliments and feedback have no table of their own: nothing to fall back to.
            var providers = new (Func<Task<IList>> GetAll, string Ids, bool Stored)[]
            {
                (async () => await new ContactDataProvider().GetAll(), "u2 u3 u4", true),
                (async () => await new GroupDataProvider().GetAll(), "g1 g2", true),
                (async () => await new QuestionnaireDataProvider().GetAll(), "q1 q2 q3 q4", true),
                (async () => await new ReceivedComplimentDataProvider().GetAll(), "c1 c2", true),
                (async () => await new ReceivedFeedbackDataProvider().GetAll(), "v1 v2", true),
                (async () => await new RequestedFeedbackDataProvider().GetAll(), "r2", true),
                (async () => await new MessagesDataProvider().GetAll(), "r1 r3", true),
                (async () => await new ComplimentsGivenDataProvider().GetAll(), "c3", false),
                (async () => await new FeedbackGivenDataProvider().GetAll(), "", false),
            };
            foreach (var provider in providers)
                Assert.Equal(provider.Ids, Ids(await provider.GetAll()));

            var profile = Profile.Current();
            var host = profile.EnvironmentHost;
            // Changing EnvironmentHost on the current profile sends every provider's next request
            // to this address.
            profile.EnvironmentHost = "127.0.0.1:1";
            // Reading the log here clears the online pass, so the Assert.Empty below sees only
            // requests from the offline pass, which must be none.
            backend.Received();
            try
            {
                foreach (var provider in providers)
                    Assert.Equal(provider.Stored ? provider.Ids : null, Ids(await provider.GetAll()));
                Assert.Empty(backend.Received());
            }
            finally
            {
                profile.EnvironmentHost = host;
            }
        }
    }
}
