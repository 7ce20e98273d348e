/*
 * The signed-in user's profile, stored as a single row whose primary key defaults to
 * "CURRENT_PROFILE". Current loads that row from the database on first use and caches it in a
 * static field. UnsetCurrent clears the cache so the next Current call reads the database again.
 * PopulateFromJson fills the fields from a JSON object.
 */
using System;
using Newtonsoft.Json.Linq;
using SQLite;
using BrireDor.Storage;

namespace BrireDor.Models
{
    [Table("Profile")]
    public class Profile : ModelBase
    {
        static Profile _instance;
        static string CURRENT_PROFILE = "CURRENT_PROFILE";

        [MaxLength(255)]
        public string Email { get; set; }

        [MaxLength(255)]
        public string Name { get; set; }

        [MaxLength(2)]
        public string Language { get; set; }

        [MaxLength(255)]
        public string EnvironmenOrganisation { get; set; }

        [MaxLength(255)]
        public string EnvironmentHost { get; set; }

        [MaxLength(255)]
        public string AvatarURI { get; set; }

        public string ID { get; set; }

        [PrimaryKey]
        [Unique]
        public string PrimaryKey { get; set; } = CURRENT_PROFILE;

        public bool IsPushComplimentEnabled { get; set; }

        public bool IsPushReviewsEnabled { get; set; }

        public Profile() { }

        public override void PopulateFromJson(JObject json)
        {
            if (json != null)
            {
                Name = json.Value<string>("name") ?? "";
                Email = json.Value<string>("email") ?? "";
                AvatarURI = json.Value<string>("avatar") ?? "";
                ID = json.Value<string>("id") ?? "";
                var pushNotificationSettings = json.Value<JObject>("pushnotification_settings");
                // A missing "pushnotification_settings" object leaves this null and these two
                // reads throw.
                IsPushComplimentEnabled = pushNotificationSettings.Value<bool>("compliments");
                IsPushReviewsEnabled = pushNotificationSettings.Value<bool>("reviews");
            }
        }

        public static Profile Current()
        {
            try
            {
                // When the database is unavailable or holds no row, the cache stays null and each
                // later call tries again; exceptions are swallowed and the cached value, possibly
                // null, is returned.
                if (_instance == null)
                {
                    Database db = Database.Instance();
                    if (db != null)
                    {
                        _instance = db.FindByPk<Profile>(CURRENT_PROFILE);
                    }
                }
            }catch(Exception err)
            {
            }
            return _instance;
        }

        public static void UnsetCurrent()
        {
            Profile._instance = null;
        }

        /// <summary>
        /// True when PrimaryKey still equals the constant, which it does by default for any new
        /// instance.
        /// </summary>
        public bool IsLoggedIn()
        {
            return this.PrimaryKey.Equals(Profile.CURRENT_PROFILE);
        }
    }
}
