/*
 * These classes mirror the JSON body of a LinkedIn UGC post that shares images. UGCPostImage is
 * the root; its specificContent holds the commentary, the media category and a list of Medium
 * items, and visibility sets who sees the post. Lowercase property names match the JSON keys
 * directly.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrireDor.Models
{
    public class ShareCommentary
    {
        public string text { get; set; }
    }

    public class Description
    {
        public string text { get; set; }
    }

    public class Title
    {
        public string text { get; set; }
    }

    public class Medium
    {
        public string status { get; set; }
        public Description description { get; set; }
        public string media { get; set; }
        public Title title { get; set; }
    }

    public class ComLinkedinUgcShareContent
    {
        public ShareCommentary shareCommentary { get; set; }
        public string shareMediaCategory { get; set; }
        public List<Medium> media { get; set; }
    }

    public class SpecificContent
    {
        /// <summary>
        /// The JSON key contains dots, which a C# name cannot, so it is mapped here.
        /// </summary>
        [JsonProperty("com.linkedin.ugc.ShareContent")]
        public ComLinkedinUgcShareContent ShareContent { get; set; }
    }

    public class Visibility
    {
        [JsonProperty("com.linkedin.ugc.MemberNetworkVisibility")]
        public string MemberNetworkVisibility { get; set; }
    }

    public class UGCPostImage
    {
        public string author { get; set; }
        public string lifecycleState { get; set; }
        public SpecificContent specificContent { get; set; }
        public Visibility visibility { get; set; }
    }
}
