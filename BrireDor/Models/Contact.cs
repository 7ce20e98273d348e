/*
 * A contact's id, name, email and avatar address, filled from JSON and stored as a SQLite row
 * keyed on Id.
 */
using Newtonsoft.Json.Linq;
using SQLite;

namespace BrireDor.Models
{
    [Table("Contact")]
    public class Contact : ModelBase
    {
        [PrimaryKey, Unique]
        public string Id { get; set; }

        [MaxLength(255)]
        public string Name { get; set; }

        [MaxLength(255)]
        public string Email { get; set; }

        [MaxLength(255)]
        public string AvatarURI { get; set; }

        public override void PopulateFromJson(JObject json)
        {
            if (json != null)
            {
                // Missing keys become null here, unlike the empty-string defaults used in other
                // models; a null json leaves every field unchanged.
                Id = json.Value<string>("id");
                Name = json.Value<string>("name");
                Email = json.Value<string>("email");
                AvatarURI = json.Value<string>("avatar");
            }
        }
    }
}
