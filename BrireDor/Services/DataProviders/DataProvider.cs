namespace BrireDor.Services.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Models;
    using Storage;

    /// <summary>
    /// Base for providers that fetch a list from an HttpOperation and can cache it in the local
    /// Database.
    /// </summary>
    public abstract class DataProvider<T> where T : ModelBase, new()
    {
        public abstract Task<List<T>> GetAll();

        protected async Task<List<T>> GetAllAndStore(HttpOperation httpOperation)
        {
            try
            {
                return await StoreOrRestore(await GetAllFromOperation<T>(httpOperation));
            }
            catch (ArgumentNullException)
            {
                // An ArgumentNullException during fetch or storage yields an empty list.
                return new List<T>();
            }
        }

        // Fetched items, when there are any, replace the stored ones; a failed fetch (null) gives the stored ones
        protected async Task<List<T>> StoreOrRestore(List<T> items)
        {
            if (items == null)
            {
                return await GetAllFromStorage<T>();
            }

            // An empty fetch leaves storage untouched and returns the empty list, not the stored
            // rows.
            if (items.Count > 0)
            {
                // Truncate first, so storage holds exactly the last non-empty fetch.
                await Database.Instance().Truncate<T>();
                await StoreAllAsync(items);
            }

            return items;
        }

        protected async Task<List<TM>> GetAllFromOperation<TM>(HttpOperation httpOperation) where TM : ModelBase
        {
            var result = await httpOperation.GetRequest();
            if (!result.Success())
            {
                return null;
            }

            // ResultData that is not a List<ModelBase> gives null, which callers treat like a
            // failed request.
            return (result.ResultData as List<ModelBase>)?.Cast<TM>().ToList();
        }

        protected Task<List<TM>> GetAllFromStorage<TM>() where TM : new()
        {
            return Database.Instance().GetData<TM>().ToListAsync();
        }

        protected Task StoreAllAsync(IEnumerable<T> items)
        {
            return Database.Instance().CreateAll(items);
        }

        /// <summary>
        /// Null only when both inputs are null. One null side counts as empty: 3 items and null
        /// give 3 items.
        /// </summary>
        protected List<T> MergeLists(List<T> first, List<T> second)
        {
            if (first == null && second == null)
            {
                return null;
            }

            return (first ?? new List<T>()).Concat(second ?? new List<T>()).ToList();
        }
    }
}
