/*
 * Adds nothing to the HTTP operation base; its constructor forwards host and endpoint unchanged.
 */
using System.Net.Http;
using BrireDor.Storage;

namespace BrireDor.Services
{
    public class OAuthOperation : HttpOperation
    {
        public OAuthOperation(string environmentHost, string endpoint) : base(environmentHost, endpoint)
        {
        }
    }
}
