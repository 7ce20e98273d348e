namespace BrireDor.Services.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Models;
    using Storage;

    public class ContactDataProvider : DataProvider<Contact>
    {
        public async override Task<List<Contact>> GetAll()
        {
            try
            {
                var items = await GetAllFromOperation<Contact>(ServiceFactory.GetContactsService());
                if (items == null)
                {
                    items = await GetAllFromStorage<Contact>();
                }
                else if (items.Count > 0)
                {
                    await Database.Instance().Truncate<Contact>();
                    await StoreAllAsync(items);
                }

                return items;
            }
            catch (ArgumentNullException)
            {
                return new List<Contact>();
            }
        }
    }
}
