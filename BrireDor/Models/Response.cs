using Newtonsoft.Json;

namespace BrireDor.Models
{
    public static class Response
    {
        public class TrackEventRequest<T>
        {
            /// <summary>
            /// Serialized as an object whose single "client" property holds the value passed in.
            /// </summary>
            [JsonProperty("client")]
            public T Client { get; }

            public TrackEventRequest(T client)
            {
                Client = client;
            }
        }
    }
}
