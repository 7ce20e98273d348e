using Newtonsoft.Json;

namespace BrireDor.Models
{
    /// <summary>
    /// Each field's JSON type is chosen by the caller. Keys are fixed snake_case names, and values
    /// are set only through the constructor.
    /// </summary>
    public class HighFiveRequest<TRequest, TScore, TComment, TGoal, TClient>
    {
        [JsonProperty("request_id")]
        public TRequest RequestId { get; }

        [JsonProperty("score")]
        public TScore Score { get; }

        [JsonProperty("comment")]
        public TComment Comment { get; }

        [JsonProperty("goal_id")]
        public TGoal GoalId { get; }

        [JsonProperty("client")]
        public TClient Client { get; }

        public HighFiveRequest(TRequest requestId, TScore score, TComment comment, TGoal goalId, TClient client)
        {
            RequestId = requestId;
            Score = score;
            Comment = comment;
            GoalId = goalId;
            Client = client;
        }
    }
}
