namespace BrireDor.Services.DataProviders
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Models;

    public class ContactDataProvider : DataProvider<Contact>
    {
        public override Task<List<Contact>> GetAll()
        {
            // Contacts are cached, so a failed fetch returns the stored contacts.
            return GetAllAndStore(ServiceFactory.GetContactsService());
        }
    }
}
