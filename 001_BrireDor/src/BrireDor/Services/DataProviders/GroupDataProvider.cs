namespace BrireDor.Services.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Models;
    using Storage;

    public class GroupDataProvider : DataProvider<Group>
    {
        public async override Task<List<Group>> GetAll()
        {
            try
            {
                var items = await GetAllFromOperation<Group>(ServiceFactory.GetGroupsService());
                if (items == null)
                {
                    items = await GetAllFromStorage<Group>();
                }
                else if (items.Count > 0)
                {
                    await Database.Instance().Truncate<Group>();
                    await StoreAllAsync(items);
                }

                return items;
            }
            catch (ArgumentNullException)
            {
                return new List<Group>();
            }
        }
    }
}
