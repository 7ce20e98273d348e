namespace BrireDor.Services.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Models;

    // FeedbackGiven maps to the Message table (inherited [Table]), so given feedback is not stored: null when offline.
    public class FeedbackGivenDataProvider : DataProvider<FeedbackGiven>
    {
        public async override Task<List<FeedbackGiven>> GetAll()
        {
            try
            {
                // The two sources are requested one after the other, not in parallel.
                var adhocFeedback = await GetAllFromOperation<FeedbackGiven>(ServiceFactory.GetAdhocFeedbackGivenService());
                var questionnaireFeedback = await GetAllFromOperation<FeedbackGiven>(ServiceFactory.GetQuetionnarieFeedbackGivenService());
                // Null only if both requests fail. If one fails, the result holds only the other
                // source's items.
                return MergeLists(adhocFeedback, questionnaireFeedback);
            }
            catch (ArgumentNullException)
            {
                // An ArgumentNullException during either fetch yields an empty list.
                return new List<FeedbackGiven>();
            }
        }
    }
}
