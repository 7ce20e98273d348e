/*
 * Request and response shapes for registering an image upload with LinkedIn. RegisterImageRequest
 * wraps the owner, recipes and service relationships that are sent; UploadImageData reads the
 * reply, whose value gives the upload URL, the media artifact and the asset id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrireDor.Models
{
    public class ServiceRelationship
    {
        public string relationshipType { get; set; }
        public string identifier { get; set; }
    }

    public class RegisterUploadRequest
    {
        public List<string> recipes { get; set; }
        public string owner { get; set; }
        public List<ServiceRelationship> serviceRelationships { get; set; }
    }

    public class RegisterImageRequest
    {
        public RegisterUploadRequest registerUploadRequest { get; set; }
    }

    /// <summary>
    /// Has no members, so any header fields in the reply are dropped on deserialization.
    /// </summary>
    public class Headers
    {
    }

    public class ComLinkedinDigitalmediaUploadingMediaUploadHttpRequest
    {
        public Headers headers { get; set; }
        public string uploadUrl { get; set; }
    }

    public class UploadMechanism
    {
        /// <summary>
        /// Dotted JSON key mapped onto a legal C# name.
        /// </summary>
        [JsonProperty("com.linkedin.digitalmedia.uploading.MediaUploadHttpRequest")]
        public ComLinkedinDigitalmediaUploadingMediaUploadHttpRequest upload { get; set; }
    }

    public class UploadMechanismValue
    {
        public UploadMechanism uploadMechanism { get; set; }
        public string mediaArtifact { get; set; }
        public string asset { get; set; }
    }

    public class UploadImageData
    {
        public UploadMechanismValue value { get; set; }
    }
}
