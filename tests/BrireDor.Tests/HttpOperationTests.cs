/*
 * Checks ServiceFactory's services and HttpOperation without a running backend. Host strings must
 * become an https base URL, each HTTP verb must be refused with a fixed message on an endpoint
 * that does not allow it, and HttpOperation must reject a null environment.
 */
using System;
using System.Threading.Tasks;
using BrireDor.Services;
using Xunit;

namespace BrireDor.Tests
{
    public class HttpOperationTests
    {
        [Theory]
        [InlineData("acme.test:8443", "https://acme.test:8443/")]
        [InlineData("http://acme.test", "https://acme.test/")]
        [InlineData("https://acme.test/", "https://acme.test/")]
        public void HostIsForcedToHttps(string host, string expected)
        {
            Assert.Equal(expected, ServiceFactory.GetProfileService(host).CurrentEnvironment);
        }

        [Theory]
        [InlineData("Get")]
        [InlineData("Post")]
        [InlineData("Put")]
        [InlineData("Delete")]
        public async Task MethodsTheEndpointDoesNotAllowAreRefused(string method)
        {
            var discovery = ServiceFactory.GetDiscoveryService();
            var profile = ServiceFactory.GetProfileService("acme.test");

            RequestResult result;
            // GET is tried on the discovery service and the other verbs on the profile service,
            // each on an endpoint that refuses it. The arguments, including null and "", are not
            // what fails.
            switch (method)
            {
                case "Get": result = await discovery.GetRequest(); break;
                case "Post": result = await profile.PostRequest(new { email = "ann@acme.test" }); break;
                case "Put": result = await profile.PutRequest(null); break;
                default: result = await profile.DeleteRequest(""); break;
            }

            // The message is the verb as named in InlineData followed by a fixed text, for example
            // "Put Request not allowed on endpoint".
            Assert.Equal(method + " Request not allowed on endpoint", result.ErrorMessage);
            Assert.False(result.Success());
        }

        [Fact]
        public void OperationNeedsAnEnvironment()
        {
            Assert.Throws<ArgumentNullException>(() => new HttpOperation(null, "api/1.0.0/users"));
        }
    }
}
