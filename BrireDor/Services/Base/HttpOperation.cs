using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.Connectivity;
using BrireDor.Extensions;
using BrireDor.Models;
using BrireDor.Storage;
using BrireDor.Translations;
using Xamarin.Forms;

namespace BrireDor.Services
{
    /// <summary>
    /// Base for endpoint services. Each instance owns its HttpClient and a cookie container loaded
    /// from storage, and a subclass must turn on the Allow flags for the verbs its endpoint
    /// accepts.
    /// </summary>
    public class HttpOperation
    {
        public static string ApiVersion = "1.0.0";

        public string CurrentEnvironment
        {
            get
            {
                return _CurrentEnvironment;
            }
            set
            {
                _CurrentEnvironment = NormalizeHost(value);
            }
        }
        private string _CurrentEnvironment;

        public string CurrentEndpoint
        {
            get;
            set;
        }

        // Allowed HTTP methods by endpoints
        protected bool AllowGetRequest = false;
        /// <summary>
        /// All flags start false, so a verb is refused with an error result until a subclass sets
        /// its flag to true.
        /// </summary>
        protected bool AllowPostRequest = false;
        protected bool AllowPutRequest = false;
        protected bool AllowDeleteRequest = false;

        // Status codes to be considered successful
        public static HttpStatusCode[] StatusSuccessCodes = {
          HttpStatusCode.OK,
          HttpStatusCode.Created,
          HttpStatusCode.Accepted,
          HttpStatusCode.NoContent
        };

        // HttpClient
        HttpClient Client;

        /// <summary>
        /// The handler shares this container, so cookies set by responses land here and
        /// ParseResponseAsync can persist them.
        /// </summary>
        CookieContainer CookieContainer;

        /// <summary>
        ///
        /// </summary>
        /// <param name="environment">The environment (host) to be used</param>
        /// <param name="endpoint">The endpoint to hang off the currentEnvironment e.g 'profile'</param>
        public HttpOperation(string environment, string endpoint)
        {
            if (string.IsNullOrEmpty(environment))
            {
                throw new ArgumentNullException("environment", "You must pass a valid environment string to OperationHelper's constructor. This exception might be caused by Profile.Current() returning null.");
            }

            this.CurrentEnvironment = environment;

            // Stored cookies are loaded before the handler is built, so a saved session goes out
            // with the first request.
            CookieContainer = CookieStorage.RetrieveCookies();
            var handler = new HttpClientHandler
            {
                CookieContainer = CookieContainer
            };

            Client = new HttpClient(handler);
            this.CurrentEndpoint = endpoint;
        }

        /// <summary>
        /// Attempts to get a resource from the API. The API `endpoint` is the last reference appended to
        /// the `environmentHost` e.g `/profile`. This operation has to be executed within  an async call
        ///
        /// e.g <c>await HttpOperation.GetRequest()</c>
        /// </summary>
        /// <returns>
        /// <see cref="Profile"><c>Profile</c></see> object. The result data needs to be unpacked as a `Profile` manually.
        /// </returns>
        public virtual async Task<RequestResult> GetRequest()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                // These early results leave StatusCode at its default of 0, which is not a success
                // code, so Success() returns false.
                return new RequestResult(errorMessage: "No internet connection", isTaskCancelled: false);
            }

            if (!AllowGetRequest)
            {
                return new RequestResult(errorMessage: "Get Request not allowed on endpoint", isTaskCancelled: false);
            }

            try
            {
                // Only HttpRequestException becomes a result here; other exceptions, including
                // cancellation, reach the caller.
                var response = await Client.GetAsync(GetEndPointUrl());
                return await ParseResponseAsync(response: response);
            }
            catch (HttpRequestException f)
            {
                return new RequestResult(errorMessage: f.Message);
            }
        }

        /// <summary>
        /// Attempts to post a resource to the API. The API endpoint is the last reference appended to
        /// the `environmentHost` e.g `/profile`. This operation has to be executed within  an async call
        ///
        /// e.g <code>await HttpOperation.PostRequest()</code>
        /// </summary>
        /// <param name="data"></param>
        /// <returns>
        /// <see cref="Profile"><c>Profile</c></see> object. The result data needs to be unpacked as a `Profile` manually.
        /// </returns>
        public virtual async Task<RequestResult> PostRequest(Object data)
        {
            // A token from a fresh source that is never cancelled, so this overload cannot be
            // cancelled.
            return await PostRequest(data: data, cancellationToken: (new CancellationTokenSource()).Token);
        }

        /// <summary>
        /// <see cref="PostRequest(object)"><c>PostRequest(data)</c></see>
        /// </summary>
        /// <param name="data"><see cref="Object"><c>Object</c></see> for posting</param>
        /// <param name="cancellationToken"><see cref="CancellationToken"><c>Task Cancellation Token</c></see></param>
        /// <returns></returns>
        public virtual async Task<RequestResult> PostRequest(Object data, CancellationToken cancellationToken)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                return new RequestResult(errorMessage: "No internet connection", isTaskCancelled: false);
            }

            if (!AllowPostRequest)
            {
                return new RequestResult(errorMessage: "Post Request not allowed on endpoint", isTaskCancelled: false);
            }

            StringContent content = new StringContent(content: JsonConvert.SerializeObject(data), encoding: Encoding.UTF8, mediaType: "application/json");
            try
            {
                // Cancellation is caught before the general handler so the result can set
                // isTaskCancelled; any other failure becomes a plain error result.
                var response = await Client.PostAsync(requestUri: GetEndPointUrl(), content: content, cancellationToken: cancellationToken);
                return await ParseResponseAsync(response: response);
            }
            catch (TaskCanceledException tce)
            {
                return new RequestResult(errorMessage: tce.Message, isTaskCancelled: true);
            }
            catch (Exception ex)
            {
                return new RequestResult(errorMessage: ex.Message);
            }
        }

        /// <summary>
        /// Attempts to update a resource on the remote server at the endpoint's Uri appended to
        /// the `environmentHost` e.g `/profile`. This operation has to be executed within  an async call
        ///
        /// e.g await HttpOperation.PutRequest(data)
        /// </summary>
        /// <param name="data"></param>
        /// <returns>
        /// <see cref="Profile"><c>Profile</c></see> object. The result data needs to be unpacked as a `Profile` manually.
        /// </returns>
        public virtual async Task<RequestResult> PutRequest(Object data)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                return new RequestResult(errorMessage: "No internet connection", isTaskCancelled: false);
            }

            if (!AllowPutRequest)
            {
                return new RequestResult(errorMessage: "Put Request not allowed on endpoint", isTaskCancelled: false);
            }

            StringContent content = new StringContent(content: JsonConvert.SerializeObject(data), encoding: Encoding.UTF8, mediaType: "application/json");

            try
            {
                var response = await Client.PutAsync(requestUri: GetEndPointUrl(), content: content);
                return await ParseResponseAsync(response: response);
            }
            catch (HttpRequestException he)
            {
                return new RequestResult(errorMessage: he.Message);
            }
        }

        public virtual async Task<RequestResult> PatchRequest(object data)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                return new RequestResult(errorMessage: "No internet connection", isTaskCancelled: false);
            }

            StringContent content = new StringContent(content: JsonConvert.SerializeObject(data), encoding: Encoding.UTF8, mediaType: "application/json");

            try
            {
                var response = await Client.PatchAsync(GetEndPointUrl(), content);
                return await ParseResponseAsync(response: response);
            }
            catch (HttpRequestException he)
            {
                return new RequestResult(errorMessage: he.Message);
            }
        }

        /// <summary>
        /// Attempts to delete a resource on the remote server based on the endpoint's Uri + `id`
        /// the `environmentHost` e.g `/profile/1`. This operation has to be executed within  an async call
        /// </summary>
        /// <param name="id">The id appended to the endpoint's Uri</param>
        /// <returns></returns>
        public virtual async Task<RequestResult> DeleteRequest(string id)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                return new RequestResult(errorMessage: "No internet connection", isTaskCancelled: false);
            }

            if (!AllowDeleteRequest)
            {
                return new RequestResult(errorMessage: "Delete Request not allowed on endpoint", isTaskCancelled: false);
            }

            var endpointUrl = GetEndPointUrl()?.ToString() + id;

            try
            {
                var response = await Client.DeleteAsync(endpointUrl);
                return await ParseResponseAsync(response: response);
            }
            catch (HttpRequestException he)
            {
                return new RequestResult(errorMessage: he.Message);
            }
        }

        /// <summary>
        /// Constructs the URI the request will use
        /// </summary>
        /// <returns></returns>
        protected Uri GetEndPointUrl()
        {
            return new Uri(CurrentEnvironment + CurrentEndpoint);
        }

        /// <summary>
        /// Returns a readable string for known status codes
        /// </summary>
        /// <param name="statusCode"></param>
        /// <returns></returns>
        protected string ReadableErrorCode(HttpStatusCode statusCode)
        {
            // An empty string means a success code. Any other code gives the translated internal
            // error plus the enum name, such as "... (NotFound)".
            if (!StatusSuccessCodes.Contains(statusCode))
            {
                return Translations.Translations.InternalError + " (" + statusCode.ToString() + ")";
            }

            return "";
        }

        /// <summary>
        /// Attempts to read the result from the Raw response `RequestResult`
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        protected async Task<RequestResult> ParseResponseAsync(HttpResponseMessage response)
        {
            RequestResult result = new RequestResult();

            // if the response is unauthorized log out the user
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // On a 401 the user is logged out first, and the result then returns with no data
                // and without saving cookies.
                await (App.Current as App).LogoutAsync();

                result.ErrorMessage = ReadableErrorCode(statusCode: response.StatusCode);
                result.StatusCode = response.StatusCode;
                return result;
            }

            try
            {
                string responseString = "";
                // The body is read only on success, so error bodies are ignored. It is
                // deserialized with no target type, and callers convert ResultData themselves.
                if (response.IsSuccessStatusCode)
                {
                    responseString = await response.Content.ReadAsStringAsync();
                    result.ResultData = JsonConvert.DeserializeObject(responseString);
                }
                result.ErrorMessage = ReadableErrorCode(response.StatusCode);
                result.StatusCode = response.StatusCode;

                // Cookies are written to storage after every parsed response that has cookies for
                // the environment, so a renewed session survives a restart.
                if (CookieContainer.GetCookies(new Uri(CurrentEnvironment)).Count > 0)
                {
                    CookieStorage.StoreCookies(CookieContainer);
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading or parsing replaces the whole result, which resets
                // StatusCode to 0, so Success() is false.
                result = new RequestResult(errorMessage: BrireDor.Translations.Translations.InternalError);
            }

            return result;
        }

        static string NormalizeHost(string host)
        {
            if (host.Contains("http://"))
            {
                host = host.Replace("http://", "https://");
            }
            else if (!host.Contains("https://"))
            {
                host = string.Concat("https://", host);
            }

            if (!host.EndsWith("/"))
            {
                host += "/";
            }

            return host;
        }
    }
}
