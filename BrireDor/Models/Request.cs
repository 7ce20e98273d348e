/*
 * A review request stored in the Request table and parsed from JSON. The reviewer and
 * questionnaire objects are not stored. Instead ReviewerEmail and QuestionnaireId are stored
 * columns that report the linked object's value when present and a backing value otherwise. After
 * rows are read back, PopulateReviewer and PopulateQuestionnaire relink the objects by matching
 * those keys against collections the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;

namespace BrireDor.Models
{
    [Table("Request")]
    public class Request : OverviewItem
    {
        [JsonProperty("id")]
        [PrimaryKey, Unique]
        public string Id { get; set; }
        [Ignore]
        public string GroupId { get; set; }

        [MaxLength(255)]
        public string ReviewerEmail
        {
            // Prefers the linked Reviewer's email, so a value set here only shows while Reviewer
            // is null or has no email.
            get => this.Reviewer?.Email ?? this._ReviewerEmail;
            set => this._ReviewerEmail = value;
        }
        [Ignore]
        string _ReviewerEmail { get; set; }
        [JsonProperty("reviewer")]
        [Ignore]
        public Contact Reviewer { get; set; }

        [JsonProperty("subject")]
        [MaxLength(255)]
        public string Subject { get; set; }
        [JsonProperty("message")]
        [MaxLength(255)]
        public string Message { get; set; }

        [Indexed]
        public string QuestionnaireId
        {
            get => this.Questionnaire?.Id ?? this._QuestionnaireId;
            set => this._QuestionnaireId = value;
        }
        [Ignore]
        string _QuestionnaireId { get; set; }
        [JsonProperty("questionnaire")]
        [Ignore]
        public Questionnaire Questionnaire { get; set; }
        [Ignore]
       public bool IsAdHoc { 
            // Only a null QuestionnaireId counts as ad hoc; an empty string does not.
            get => this.QuestionnaireId == null;
        }


        public override void PopulateFromJson(JObject json)
        {
            if (json != null)
            {
                Id = json.Value<string>("id") ?? "";
                Created = json.Value<DateTime?>("created");
                Message = json.Value<string>("message") ?? "";
                // The "question" key wins; "subject" is used only when question is absent or
                // empty.
                Subject = json.Value<string>("question") ?? "";
                if (Subject == "")
                {
                    Subject = json.Value<string>("subject") ?? "";
                }
                var reviewer = json.Value<JObject>("reviewer");
                if (reviewer != null)
                {
                    this.Reviewer = new Contact();
                    this.Reviewer.PopulateFromJson(reviewer);
                    this.ReviewerEmail = Reviewer.Email;
                }
                var questionnaire = json.Value<JObject>("questionnaire");
                if (questionnaire != null)
                {
                    this.Questionnaire = new Questionnaire();
                    this.Questionnaire.PopulateFromJson(questionnaire);
                    this.QuestionnaireId = Questionnaire.Id;
                }
            }
        }

        public void PopulateQuestionnaire(IEnumerable<Questionnaire> questionnaires)
        {
            // Replaces Questionnaire with the first exact Id match, or with null when none
            // matches, after which QuestionnaireId falls back to the backing value.
            this.Questionnaire = questionnaires.FirstOrDefault(s => s.Id.Equals(this.QuestionnaireId));
        }

        public void PopulateReviewer(IEnumerable<Contact> contacts)
        {
            // Looks up only when the stored email differs from the linked reviewer's; the match is
            // exact and case-sensitive, and no match clears Reviewer.
            if (string.Equals(this.ReviewerEmail, this.Reviewer?.Email) == false)
            {
                this.Reviewer = contacts.FirstOrDefault(s => s.Email.Equals(this.ReviewerEmail));
            }
        }
    }
}
