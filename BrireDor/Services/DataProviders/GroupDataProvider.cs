namespace BrireDor.Services.DataProviders
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Models;

    public class GroupDataProvider : DataProvider<Group>
    {
        public override Task<List<Group>> GetAll()
        {
            // Groups are cached, so a failed fetch returns the stored groups.
            return GetAllAndStore(ServiceFactory.GetGroupsService());
        }
    }
}
