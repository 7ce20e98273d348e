/*
 * Base for models that fill their own fields from a JSON object.
 */
using Newtonsoft.Json.Linq;

namespace BrireDor.Models
{
    public abstract class ModelBase
    {
        public abstract void PopulateFromJson(JObject json);
    }
}
