/*
 * Holds a single id value read from a JSON reply.
 */
namespace BrireDor.Models
{
    public class ShareId
    {
        public string id { get; set; }
    }
}
