/*
 * Holds one compliment sent between two contacts, filled from server JSON by PopulateFromJson and
 * stored as a SQLite row. The sender, recipient and reaction objects are not stored; only the two
 * email columns are, and PopulateContacts later reattaches Contact objects by matching those
 * emails. TypeAsString turns a ComplimentType back into the text codes that PopulateFromJson
 * accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using BrireDor.Models.Temp;

namespace BrireDor.Models
{
    [Table("Compliment")]
    public class Compliment : OverviewItem
    {
        /// <summary>
        /// Email kept for rows loaded without a FromContact; the property getter falls back to it.
        /// </summary>
        private string _fromContactEmail;
        private string _toContactEmail;
        [JsonProperty("id")]
        [PrimaryKey, Unique]
        public string Id { get; set; }

        [JsonProperty("type")]
        public ComplimentType Type { get; set; }

        [JsonProperty("comment")]
        [MaxLength(255)]
        public string Comment { get; set; }

        [JsonProperty("public")]
        public bool IsPublic { get; set; }

        [JsonProperty("read")]
        public DateTime? Read { get; set; }

        [JsonProperty("reaction")]
        [Ignore]
        public Reaction Reaction { get; set; }

        /// <summary>
        /// True once a read time exists; no separate flag is kept.
        /// </summary>
        public bool IsRead => Read.HasValue;

        [Indexed]
        public string FromContactEmail
        {
            get
            {
                // A loaded contact wins over the stored value, so after PopulateFromJson this
                // column reflects the email of the "from" object.
                return FromContact?.Email ?? _fromContactEmail;
            }
            set
            {
                _fromContactEmail = value;
            }
        }

        [JsonProperty("from")]
        [Ignore]
        public Contact FromContact { get; set; }

        [Indexed]
        public string ToContactEmail
        {
            get
            {
                return ToContact?.Email ?? _toContactEmail;
            }
            set
            {
                _toContactEmail = value;
            }
        }

        [JsonProperty("to")]
        [Ignore]
        public Contact ToContact { get; set; }

        public override void PopulateFromJson(JObject json)
        {
            if (json != null)
            {
                // A missing id becomes an empty string rather than null.
                Id = json.Value<string>("id") ?? "";
                var typeString = json.GetValue("type")?.ToString() ?? string.Empty;
                // The type may arrive as a number or as a text code: "2" is cast straight to
                // (ComplimentType)2, while "cake" goes through the switch to Cake; an unknown or
                // missing code leaves Type unchanged.
                if (int.TryParse(typeString, out int typeInt))
                {
                    Type = (ComplimentType)typeInt;
                }
                else
                {
                    switch (typeString)
                    {
                        case "thumbs_up":
                            Type = ComplimentType.ThumbsUp;
                            break;
                        case "flowers":
                            Type = ComplimentType.Flowers;
                            break;
                        case "champagne":
                            Type = ComplimentType.Champagne;
                            break;
                        case "cake":
                            Type = ComplimentType.Cake;
                            break;
                    }
                }

                Created = json.Value<DateTime?>("created");
                Read = json.Value<DateTime?>("read");
                Comment = json.Value<string>("comment") ?? "";
                // A missing "public" key reads as false.
                IsPublic = json.Value<bool>("public");

                // Nested objects are built only when their key is present, so an absent key keeps
                // whatever value the property already had.
                var jsonFrom = json.Value<JObject>("from");
                if (jsonFrom != null)
                {
                    FromContact = new Contact();
                    FromContact.PopulateFromJson(jsonFrom);
                }

                var jsonTo = json.Value<JObject>("to");
                if (jsonTo != null)
                {
                    ToContact = new Contact();
                    ToContact.PopulateFromJson(jsonTo);
                }

                var jsonReaction = json.Value<JObject>("reaction");
                if (jsonReaction != null)
                {
                    Reaction = new Reaction();
                    Reaction.PopulateFromJson(jsonReaction);
                }
            }
        }

        public static string TypeAsString(ComplimentType type)
        {
            switch (type)
            {
                case ComplimentType.ThumbsUp:
                    return "thumbs_up";
                case ComplimentType.Flowers:
                    return "flowers";
                case ComplimentType.Champagne:
                    return "champagne";
                case ComplimentType.Cake:
                    return "cake";
                default:
                    // Any value outside the four named members throws, so a number cast in
                    // PopulateFromJson that matches no member cannot be turned back into text.
                    throw new Exception("ComplimentType not defined.");
            }
        }

        public void PopulateContacts(IEnumerable<Contact> contacts)
        {
            // Each lookup yields null when no contact has the stored email, replacing any contact
            // set earlier.
            FromContact = contacts.FirstOrDefault(s => s.Email.Equals(FromContactEmail));
            ToContact = contacts.FirstOrDefault(s => s.Email.Equals(ToContactEmail));
        }
    }
}
