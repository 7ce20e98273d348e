namespace BrireDor.Services.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Models;
    using Storage;

    /// <summary>
    /// Fetches questionnaires from the server, filtered by category; GetAll passes an empty string.
    /// A non-empty result replaces the local cache, and a null result falls back to the cached
    /// copy.
    /// </summary>
    public class QuestionnaireDataProvider : DataProvider<Questionnaire>
    {
        public async override Task<List<Questionnaire>> GetAll()
        {
            return await GetQuestionaries(string.Empty);
        }

        public async Task<List<Questionnaire>> GetQuestionaries(string catergory)
        {
            try
            {
                var questionnaireService = ServiceFactory.GetQuestionnairesService(catergory);
                var items = await GetAllFromOperation<Questionnaire>(questionnaireService);

                // A null result reads storage instead. An empty list is returned as it is and
                // leaves the cache untouched. An ArgumentNullException anywhere in this path
                // yields an empty list.
                if (items == null)
                {
                    items = await GetAllFromStorage<Questionnaire>();
                }
                else if (items.Count > 0)
                {
                    await Database.Instance().Truncate<Questionnaire>();
                    await StoreAllAsync(items);
                }

                return items;
            }
            catch (ArgumentNullException)
            {
                return new List<Questionnaire>();
            }
        }
    }
}
