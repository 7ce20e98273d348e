/*
 * A Request addressed to a reviewee, with goals attached when it is ad hoc. The reviewee email is
 * stored as a column while the Contact itself is not, and PopulateReviewee reattaches the contact
 * from a list by that email.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using SQLite;

namespace BrireDor.Models
{
    [Table("Message")]
    public class Message : Request
    {
        private string _revieweeEmail;

        [MaxLength(255)]
        public string RevieweeEmail
        {
            get
            {
                // A loaded Reviewee's email takes precedence over the stored one.
                var value = Reviewee?.Email;
                if (value == null)
                {
                    value = _revieweeEmail;
                }

                return value;
            }

            set
            {
                _revieweeEmail = value;
            }
        }

        [Ignore]
        public Contact Reviewee { get; set; }

        [Ignore]
        public List<FeedbackGoal> Goals { get; set; }

        public override void PopulateFromJson(JObject json)
        {
            var jsonReviewee = (JObject)json["reviewee"];
            if (jsonReviewee != null)
            {
                Reviewee = new Contact();
                Reviewee.PopulateFromJson(jsonReviewee);
                RevieweeEmail = Reviewee.Email;
            }

            // Goals are read only after base.PopulateFromJson has run, and only when IsAdHoc is
            // then true.
            base.PopulateFromJson(json);

            if (IsAdHoc)
            {
                Goals = new List<FeedbackGoal>();
                var goals = (JArray)json["goals"];
                foreach (JObject item in goals)
                {
                    var goal = new FeedbackGoal();
                    goal.GoalID = item.Value<string>("id") ?? "";
                    goal.GoalTitle = item.Value<string>("title") ?? "";
                    goal.Owner = item.Value<string>("owner");
                    goal.CreatedDateTime = item.Value<System.DateTime>("created");

                    // A missing or unreadable due value leaves DueDateTime null.
                    if (System.DateTime.TryParse(item.Value<string>("due"), out System.DateTime dueDate))
                    {
                        goal.DueDateTime = dueDate;
                    }

                    var status = item.Value<JObject>("status");
                    // Status is the "type" field of a nested status object.
                    goal.Status = status.Value<string>("type");

                    Goals.Add(goal);
                }
            }
        }

        public void PopulateReviewee(IEnumerable<Contact> contacts)
        {
            // Because RevieweeEmail returns the loaded contact's email, the lookup runs only when
            // Reviewee is null or has no email; for example, Reviewee null with RevieweeEmail "x"
            // searches for "x" and sets null if no contact matches.
            if (!RevieweeEmail.Equals(Reviewee?.Email))
            {
                Reviewee = contacts.FirstOrDefault(s => s.Email.Equals(RevieweeEmail));
            }
        }
    }
}
