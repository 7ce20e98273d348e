/*
 * Feedback is a Request with a score, comment, read time, reaction and a list of people it was
 * shared with. PopulateFromJson runs the Request parsing first, then adds these fields; shared ids
 * are kept privately, and PopulateSharedContacts later turns them into Contact objects from a
 * supplied list. CompletedQuestionnaire gives the Questionnaire a JSON string form so it can live
 * in one text column.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using BrireDor.Models.Temp;
using BrireDor.Services;

namespace BrireDor.Models
{
    [Table("Feedback")]
    public class Feedback : Request
    {
        [JsonProperty("score")]
        public int Score { get; set; }

        [JsonProperty("comment")]
        [MaxLength(255)]
        public string Comment { get; set; }

        [JsonProperty("read")]
        public System.DateTime? Read { get; set; }

        public bool IsRead => Read.HasValue;

        [JsonProperty("reaction")]
        [Ignore]
        public Reaction Reaction { get; set; }

        /// <summary>
        /// Private, yet still read and written by Newtonsoft because of JsonProperty; SQLite skips
        /// it.
        /// </summary>
        [JsonProperty("shared_with")]
        [Ignore]
        private List<string> SharedWith { get; set; }

        [Ignore]
        public List<Contact> SharedWithContacts { get; set; }

        public string CompletedQuestionnaire
        {
            get
            {
                // Serialized afresh on every read, with the questionnaire element converter
                // handling element types because no $type fields are written or honoured.
                return JsonConvert.SerializeObject(Questionnaire, typeof(Questionnaire), new JsonSerializerSettings()
                {
                    TypeNameHandling = TypeNameHandling.None,
                    Converters = new List<JsonConverter> { new QuestionnaireElementConverter() }
                });
            }

            set
            {
                // Each assignment replaces the whole Questionnaire with a newly deserialized
                // object.
                Questionnaire = (Questionnaire)JsonConvert.DeserializeObject(value, typeof(Questionnaire), new JsonSerializerSettings()
                {
                    TypeNameHandling = TypeNameHandling.None,
                    Converters = new List<JsonConverter> { new QuestionnaireElementConverter() }
                });
            }
        }

        public Feedback() : base() { }

        public override void PopulateFromJson(JObject json)
        {
            base.PopulateFromJson(json);
            if (json != null)
            {
                // A missing or null score becomes 0.
                Score = json.Value<int?>("score") ?? 0;
                Comment = json.Value<string>("comment") ?? "";
                Read = json.Value<System.DateTime?>("read");

                var jsonReaction = json.Value<JObject>("reaction");
                if (jsonReaction != null)
                {
                    Reaction = new Reaction();
                    Reaction.PopulateFromJson(jsonReaction);
                }

                var jsonSharedWith = json.Value<JArray>("shared_with");

                // An empty or missing array leaves SharedWith as it was, which is null on a fresh
                // object.
                if (jsonSharedWith?.Count > 0)
                {
                    SharedWith = new List<string>();

                    string value = null;
                    foreach (var item in jsonSharedWith)
                    {
                        // Entries may be objects, from which the "id" is taken, or bare values
                        // used as their text, so ["a", {"id":"b"}] gives a and b.
                        if (item.GetType() == typeof(JObject))
                        {
                            value = item.Value<string>("id");
                        }
                        else
                        {
                            value = item.ToString();
                        }

                        SharedWith.Add(value);
                    }
                }
            }
        }

        public void PopulateSharedContacts(IEnumerable<Contact> contacts)
        {
            // Contacts are matched by Id; with no shared ids SharedWithContacts is left untouched.
            if (SharedWith?.Count > 0)
            {
                SharedWithContacts = new List<Contact>(contacts.Where(c => SharedWith.Contains(c.Id)));
            }
        }
    }
}
