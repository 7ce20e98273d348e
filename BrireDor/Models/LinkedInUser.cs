/*
 * Reads a LinkedIn user's "id" field into ID.
 */
using Newtonsoft.Json;

namespace BrireDor.Models
{
    public class LinkedInUser
    {
        [JsonProperty("id")]
        public string ID { get; set; }
    }
}
