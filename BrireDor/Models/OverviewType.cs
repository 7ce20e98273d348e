/*
 * Enumerates seven overview item kinds; ComplimentReceived is the zero default.
 */
namespace BrireDor.Models
{
    public enum OverviewType
    {
        ComplimentReceived,
        ComplimentGiven,
        FeedbackReceived,
        FeedbackRequested,
        FeedbackGiven,
        Others,
        AdHocReceived
    }
}
