namespace BrireDor.Services.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Models;
    using Storage;

    /// <summary>
    /// Loads received compliments from a given HTTP operation. A non-empty unfiltered result
    /// replaces the local cache. A null result falls back to storage, and those stored compliments
    /// get their contacts filled in from ContactDataProvider.
    /// </summary>
    public class ReceivedComplimentDataProvider : DataProvider<Compliment>
    {
        public async Task<List<Compliment>> GetCompliments(HttpOperation httpOperation, bool isDateFiltered = false)
        {
            try
            {
                var items = await GetAllFromOperation<Compliment>(httpOperation);
                // Contacts are populated only on the storage path, and only when the contact list
                // is not null; compliments from the server are returned as they arrive.
                if (items == null)
                {
                    items = await GetAllFromStorage<Compliment>();
                    if (items != null)
                    {
                        var contacts = await new ContactDataProvider().GetAll();
                        if (contacts != null)
                        {
                            foreach (var compliment in items)
                            {
                                compliment.PopulateContacts(contacts);
                            }
                        }
                    }
                }
                else if (items.Count > 0 && !isDateFiltered)
                {
                    await Database.Instance().Truncate<Compliment>();
                    await StoreAllAsync(items);
                }

                return items;
            }
            catch (ArgumentNullException)
            {
                return new List<Compliment>();
            }
        }

        public override Task<List<Compliment>> GetAll()
        {
            return GetCompliments(ServiceFactory.GetComplimentsService());
        }

        public Task<List<Compliment>> GetAll(DateTime fromDateTime, DateTime toDateTIme)
        {
            // Only the calendar date reaches the service, so the time of day in either bound is
            // ignored.
            var dateFormat = "yyyy-MM-dd";
            return GetCompliments(ServiceFactory.GetComplimentsService("reviewee", fromDateTime.ToString(dateFormat), toDateTIme.ToString(dateFormat)), true);
        }
    }
}
