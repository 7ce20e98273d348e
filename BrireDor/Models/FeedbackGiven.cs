/*
 * A Message subtype with nothing added, giving given feedback its own type.
 */
namespace BrireDor.Models
{
    public class FeedbackGiven : Message
    {
        public FeedbackGiven() : base()
        {
        }
    }
}
