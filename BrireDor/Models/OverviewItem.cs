/*
 * Common base giving overview entries a creation time read from "created".
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;

namespace BrireDor.Models
{
    public abstract class OverviewItem : ModelBase
    {
        [JsonProperty("created")]
        public DateTime? Created { get; set; }
    }
}
