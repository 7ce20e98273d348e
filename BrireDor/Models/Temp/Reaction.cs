/*
 * A reaction read from the JSON keys "helpful", "message" and "timestamp". Unlike the other models
 * here, a missing message stays null, and a missing timestamp stays null as well.
 */
using System;
using Newtonsoft.Json.Linq;
using SQLite;

namespace BrireDor.Models.Temp
{
    [Table("Reaction")]
    public class Reaction
    {
        public bool IsHelpful { get; set; }
        public string ReactionMessage { get; set; }
        public DateTime? TimeStamp { get; set; }

        public void PopulateFromJson(JObject json)
        {
            if (json != null)
            {
                this.IsHelpful = json.Value<bool>("helpful");
                this.ReactionMessage = json.Value<string>("message");
                this.TimeStamp = json.Value<DateTime?>("timestamp");
            }
        }
    }
}
