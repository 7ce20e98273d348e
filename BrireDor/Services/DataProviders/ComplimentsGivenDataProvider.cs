namespace BrireDor.Services.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Models;

    // The Compliment table holds the received compliments, so given ones are not stored: null when offline.
    public class ComplimentsGivenDataProvider : DataProvider<Compliment>
    {
        public async override Task<List<Compliment>> GetAll()
        {
            try
            {
                // Given compliments are never stored, so a failed request gives null here instead
                // of stored rows.
                return await GetAllFromOperation<Compliment>(ServiceFactory.GetComplimentsGivenService());
            }
            catch (ArgumentNullException)
            {
                // An ArgumentNullException during the fetch yields an empty list.
                return new List<Compliment>();
            }
        }
    }
}
