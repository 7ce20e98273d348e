/*
 * Plain goal data that Message.PopulateFromJson fills from each entry of an ad hoc message's
 * "goals" array.
 */
using System;

namespace BrireDor.Models
{
    public class FeedbackGoal
    {
        public string GoalID { get; set; }

        public string GoalTitle { get; set; }

        public string Owner { get; set; }

        public DateTime? CreatedDateTime { get; set; }

        public string Status { get; set; }

        public DateTime? DueDateTime { get; set; }

        public FeedbackGoal()
        {
        }
    }
}
