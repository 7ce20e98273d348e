/*
 * A notification registration stored in SQLite, keyed on RegistrationID and filled from the "id"
 * and "registration_id" JSON fields.
 */
using Newtonsoft.Json.Linq;
using SQLite;

namespace BrireDor.Models
{
    [Table("NotificationToken")]
    public class NotificationToken : ModelBase 
    {
        public string TokenID { get; set; }

        [PrimaryKey, Unique]
        public string RegistrationID { get; set; }

        public override void PopulateFromJson(JObject json)
        {
            TokenID = json.Value<string>("id");
            RegistrationID = json.Value<string>("registration_id");
        }
    }
}
