namespace BrireDor.Services.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Models;
    using Storage;

    /// <summary>
    /// Loads received feedback. GetAll merges ad hoc and questionnaire reviews and caches the
    /// result, while GetAdhocOnlyAll queries ad hoc reviews in a date range and does not cache. A
    /// null result falls back to storage. Reviewer and shared contacts are filled in on every
    /// non-null list, whether it came from the server or from storage.
    /// </summary>
    public class ReceivedFeedbackDataProvider : DataProvider<Feedback>
    {
        public async override Task<List<Feedback>> GetAll()
        {
            return await GetFeedbackList(false, ServiceFactory.GetAdHocReviewService());
        }

        public async Task<List<Feedback>> GetAdhocOnlyAll(DateTime fromDateTime, DateTime toDateTime)
        {
            return await GetFeedbackList(true, ServiceFactory.GetAdHocReviewService("reviewee", fromDateTime.ToString("yyyy-MM-dd"), toDateTime.ToString("yyyy-MM-dd")));
        }

        private async Task<List<Feedback>> GetFeedbackList(bool isAdhocOnly, HttpOperation adhocService)
        {
            try
            {
                List<Feedback> items;
                // The ad hoc-only path uses just the service it is given. The full path also
                // fetches questionnaire reviews and combines the two lists with MergeLists.
                if(isAdhocOnly)
                {
                    items = await GetAllFromOperation<Feedback>(adhocService);
                }
                else
                {
                    var questionnaireService = ServiceFactory.GetQuestionnaireReviewService();
                    var adhocFeedback = await GetAllFromOperation<Feedback>(adhocService);
                    var questionnaireFeedback = await GetAllFromOperation<Feedback>(questionnaireService);
                    items = MergeLists(adhocFeedback, questionnaireFeedback);
                }

                if (items == null)
                {
                    items = await GetAllFromStorage<Feedback>();
                }
                else if (items.Count > 0 && !isAdhocOnly)
                {
                    await Database.Instance().Truncate<Feedback>();
                    await StoreAllAsync(items);
                }

                if (items != null)
                {
                    // Contacts are fetched once per call and applied to every item. If they are
                    // null, the items are returned without the reviewer or shared contacts filled
                    // in.
                    var contacts = await new ContactDataProvider().GetAll();
                    if (contacts != null)
                    {
                        foreach (var feedback in items)
                        {
                            feedback.PopulateReviewer(contacts);
                            feedback.PopulateSharedContacts(contacts);
                        }
                    }
                }

                return items;
            }
            catch (ArgumentNullException)
            {
                return new List<Feedback>();
            }
        }
    }
}
