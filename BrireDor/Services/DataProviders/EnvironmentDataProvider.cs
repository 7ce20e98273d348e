namespace BrireDor.Services.DataProviders
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Newtonsoft.Json.Linq;

    public class EnvironmentDataProvider : DataProvider<Models.Environment>
    {
        private string email;
        private CancellationTokenSource cancellationTokenSource;

        public bool ISTaskCancelled { get; private set; }

        public EnvironmentDataProvider(string email)
        {
            this.email = email;
        }

        public async override Task<List<Models.Environment>> GetAll()
        {
            // Each call gets its own source, so GetNewAll cancels only the latest request.
            cancellationTokenSource = new CancellationTokenSource();
            var token = cancellationTokenSource.Token;
            var result = await ServiceFactory.GetDiscoveryService().PostRequest(new { email }, token);

            var items = new List<Models.Environment>();
            // A request cancelled by the service or by the token gives an empty list, never
            // partial results.
            ISTaskCancelled = result.ISTaskCancelled || token.IsCancellationRequested;
            if (!ISTaskCancelled && result.ResultData is JArray array)
            {
                foreach (JObject json in array)
                {
                    var environment = new Models.Environment();
                    environment.PopulateFromJson(json);
                    items.Add(environment);
                }
            }

            return items;
        }

        // A newer lookup cancels the one still running
        public Task<List<Models.Environment>> GetNewAll(string email)
        {
            // Cancel before replacing email so the older request stops first.
            cancellationTokenSource?.Cancel();
            this.email = email;
            return GetAll();
        }
    }
}
