/*
 * Pairs one request with the reviewers it goes to; both start non-null.
 */
using System.Collections.Generic;

namespace BrireDor.Models
{
    public class MultiReviewerRequest
    {
        public Request Request { get; set; } = new Request();

        public List<Contact> Reviewers { get; set; } = new List<Contact>();
    }
}
