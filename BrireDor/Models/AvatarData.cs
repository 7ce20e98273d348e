using Newtonsoft.Json;

namespace BrireDor.Models
{
    /// <summary>
    /// Serializes as {"avatar": value}; Avatar can only be set through the constructor.
    /// </summary>
    public class AvatarData<T>
    {
        [JsonProperty("avatar")]
        public T Avatar { get; }

        public AvatarData(T avatar)
        {
            Avatar = avatar;
        }
    }
}
