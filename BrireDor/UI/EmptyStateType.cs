/*
 * Enumerates empty-state kinds, with None as the zero default.
 */
namespace BrireDor.UI
{
    public enum EmptyStateType
    {
        None,
        ReceivedOverview,
        OutgoingOverview,
        Compliments,
        Messages
    }
}
