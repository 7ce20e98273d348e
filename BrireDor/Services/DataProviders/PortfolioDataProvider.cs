namespace BrireDor.Services.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Extensions;
    using Models;
    using Storage;

    /// <summary>
    /// Portfolio items live only in the local Database and have no remote service.
    /// </summary>
    public class PortfolioDataProvider
    {
        public Task<List<PortfolioItem>> GetPortfolioItemsList()
        {
            return Database.Instance().GetData<PortfolioItem>().ToListAsync();
        }

        public Task StorePortfolio(PortfolioItem portfolioItem)
        {
            return Database.Instance().Create(portfolioItem);
        }

        public Task UpdatePortfolioItem(PortfolioItem portfolioItem)
        {
            return Database.Instance().Update(portfolioItem);
        }

        public Task DeletePortfolioItem(PortfolioItem portfolioItem)
        {
            return Database.Instance().Delete(portfolioItem);
        }

        public async Task<ObservableCollection<ListViewItem<OverviewItem>>> GetReceivedOverviewList(DateTime fromDateTime, DateTime toDateTime)
        {
            // Both requests are started before awaiting, so they run concurrently.
            var complimentsTask = new ReceivedComplimentDataProvider().GetAll(fromDateTime, toDateTime);
            var feedbackTask = new ReceivedFeedbackDataProvider().GetAdhocOnlyAll(fromDateTime, toDateTime);
            // Awaiting both first means the Result reads below do not block.
            await Task.WhenAll(complimentsTask, feedbackTask);

            var items = new List<ListViewItem<OverviewItem>>();
            // A null result from either provider counts as empty, so one failure still shows the
            // other list.
            foreach (var compliment in complimentsTask.Result ?? new List<Compliment>())
            {
                items.Add(ListViewItem<OverviewItem>.FromCompliment(compliment, OverviewType.ComplimentReceived));
            }
            foreach (var feedback in feedbackTask.Result ?? new List<Feedback>())
            {
                items.Add(ListViewItem<OverviewItem>.FromFeedback(feedback, OverviewType.FeedbackReceived));
            }

            // Compliments come before feedback in the list passed to SetRange.
            var list = new OverviewListItemCollection();
            list.SetRange(items);
            return list;
        }
    }
}
