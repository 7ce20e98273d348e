/*
 * Carries a feedback's answers, target contact and message; Answers starts null while
 * FeedbackMessage starts as a new Message.
 */
using System;
using System.Collections.Generic;

namespace BrireDor.Models.Temp
{
    public class GiveFeedbackMessage
    {
        public List<Object> Answers;
        public Contact ToContact { get; set; }
        public Message FeedbackMessage = new Message();
      
    }
}
