/*
 * Enumerates four compliment kinds, with ThumbsUp as the zero default.
 */
namespace BrireDor.Models
{
    public enum ComplimentType
    {
        ThumbsUp,
        Flowers, 
        Champagne,
        Cake
    }
}
