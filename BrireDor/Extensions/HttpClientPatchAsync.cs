/*
 * Adds a PatchAsync extension that sends the given content as an HTTP PATCH request through
 * SendAsync and returns the response without checking its status.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
namespace BrireDor.Extensions
{
	public static class HttpClientPatchAsync
	{
		public static async Task<HttpResponseMessage> PatchAsync(this HttpClient client, Uri requestUri, StringContent httpContent)
		{
			var method = new HttpMethod("PATCH");
			var request = new HttpRequestMessage(method, requestUri)
			{
				Content = httpContent
			};
			return await client.SendAsync(request);
		}	
	}
}
