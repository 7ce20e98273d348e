/*
 * A named group with the ids of the questionnaires tied to it, filled from JSON and stored in
 * SQLite with the id list kept as a JSON text column.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;

namespace BrireDor.Models
{
    [Table("Group")]
    public class Group : ModelBase
    {
        public string Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Text mirror of QuestionnaireIds for storage: a list holding a and b is stored as the
        /// text ["a","b"] and parsed back into a new list on load.
        /// </summary>
        public string QuestionnaireIdsJson
        {
            get
            {
                return JsonConvert.SerializeObject(QuestionnaireIds);
            }

            set
            {
                QuestionnaireIds = JsonConvert.DeserializeObject<List<string>>(value);
            }
        }

        [Ignore]
        public List<string> QuestionnaireIds { get; set; } = new List<string>();

        public override void PopulateFromJson(JObject json)
        {
            if (json != null)
            {
                Id = json.Value<string>("id") ?? "";
                Name = json.Value<string>("name") ?? "";

                var questionnaireIds = json.Value<JArray>("questionnaires");
                if (questionnaireIds != null)
                {
                    foreach (var q in questionnaireIds)
                    {
                        var qId = q.Value<string>();
                        // Null or empty ids are skipped; valid ones are appended to the list
                        // already held rather than replacing it.
                        if (!string.IsNullOrEmpty(qId))
                        {
                            QuestionnaireIds.Add(qId);
                        }
                    }
                }
            }
        }
    }
}
