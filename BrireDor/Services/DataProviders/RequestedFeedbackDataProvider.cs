namespace BrireDor.Services.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Models;
    using Storage;

    /// <summary>
    /// Loads feedback requests by merging the ad hoc and questionnaire request lists. A non-empty
    /// merged list replaces the local cache. A null merge reads storage instead and fills in each
    /// request's questionnaire and reviewer.
    /// </summary>
    public class RequestedFeedbackDataProvider : DataProvider<Request>
    {
        public async override Task<List<Request>> GetAll()
        {
            try
            {
                var adhocService = ServiceFactory.GetAdHocRequestService();
                var questionnaireService = ServiceFactory.GetQuestionnaireRequestService();

                var adhocRequests = await GetAllFromOperation<Request>(adhocService);
                var questionnaireRequests = await GetAllFromOperation<Request>(questionnaireService);
                var items = MergeLists(adhocRequests, questionnaireRequests);
                if (items == null)
                {
                    items = await GetAllFromStorage<Request>();
                    if (items != null)
                    {
                        // Both lookups must be non-null before any request is filled in.
                        // QuestionnaireDataProvider.GetAll itself tries the server before its own
                        // storage.
                        var questionnaires = await new QuestionnaireDataProvider().GetAll();
                        var contacts = await new ContactDataProvider().GetAll();

                        if (questionnaires != null && contacts != null)
                        {
                            foreach (var request in items)
                            {
                                request.PopulateQuestionnaire(questionnaires);
                                request.PopulateReviewer(contacts);
                            }
                        }
                    }
                }
                else if (items.Count > 0)
                {
                    await Database.Instance().Truncate<Request>();
                    await StoreAllAsync(items);
                }

                return items;
            }
            catch (ArgumentNullException)
            {
                return new List<Request>();
            }
        }
    }
}
