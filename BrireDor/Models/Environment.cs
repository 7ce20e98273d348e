/*
 * Describes a server environment and its sign-in options as a tree of three models.
 * Environment.PopulateFromJson fills its own strings and, when an "authentication" object exists,
 * builds an Authentication, which in turn builds a BrireDorSSO from any "sso" object.
 */
using Newtonsoft.Json.Linq;

namespace BrireDor.Models
{
    public class Environment : ModelBase
    {
        public string Status { get; set; }

        public string Prefix { get; set; }

        public string Organisation { get; set; }

        public string Host { get; set; }

        public string EnvironmentName { get; set; }

        public Authentication Authentication { get; set; }

        public override void PopulateFromJson(JObject json)
        {
            if (json != null)
            {
                Status = json.Value<string>("status") ?? "";
                Prefix = json.Value<string>("prefix") ?? "";
                // The JSON key is spelled "organization" while the property is spelled
                // Organisation.
                Organisation = json.Value<string>("organization") ?? "";
                Host = json.Value<string>("host") ?? "";
                EnvironmentName = json.Value<string>("environment") ?? "";
                var jsonAuth = json.Value<JObject>("authentication");
                // Authentication stays null when the key is absent.
                if (jsonAuth != null)
                {
                    Authentication = new Authentication();
                    Authentication.PopulateFromJson(jsonAuth);
                }
            }
        }
    }

    public class Authentication : ModelBase
    {
        public bool IsPasswordEnabled { get; set; }

        public BrireDorSSO SSO { get; set; }

        /// <summary>
        /// Unlike Environment, this method and BrireDorSSO.PopulateFromJson do not check json for
        /// null, so callers pass only an existing object.
        /// </summary>
        public override void PopulateFromJson(JObject json)
        {
            // A missing "password" key reads as false.
            IsPasswordEnabled = json.Value<bool>("password");

            var jsonSSO = json.Value<JObject>("sso");
            if (jsonSSO != null)
            {
                SSO = new BrireDorSSO();
                SSO.PopulateFromJson(jsonSSO);
            }
        }
    }

    public class BrireDorSSO : ModelBase
    {
        public string Provider { get; set; }

        public string URL { get; set; }

        public override void PopulateFromJson(JObject json)
        {
            Provider = json.Value<string>("provider") ?? "";
            URL = json.Value<string>("url") ?? "";
        }
    }
}
