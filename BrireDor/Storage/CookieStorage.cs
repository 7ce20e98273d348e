/*
 * Persists a CookieContainer in the platform account store under one fixed service name, and reads
 * it back, falling back to an empty container when nothing is stored.
 */
using System.Linq;
using System.Net;
using Xamarin.Auth;

namespace BrireDor.Storage
{
    public class CookieStorage
    {
        static string ServiceName = "BRIREDOR_AUTH";

        public static void StoreCookies(CookieContainer cookies)
        {
            // The account has an empty username and carries the whole container; it is saved under
            // ServiceName.
            var account = new Account("", cookies);
            AccountStore.Create().Save(account, ServiceName);
        }

        public static CookieContainer RetrieveCookies()
        {
            // Only the first account for the service is read; with no account found, a new empty
            // container is returned.
            var account = AccountStore.Create()?.FindAccountsForService(ServiceName)?.FirstOrDefault();
            if (account != null)
            {
                return account.Cookies;
            }
            else
            {
                return new CookieContainer();
            }
        }

        public static void DeleteCookies()
        {
            var account = AccountStore.Create().FindAccountsForService(ServiceName).FirstOrDefault();
            if (account != null)
            {
                AccountStore.Create().Delete(account, ServiceName);
            }
        }
    }
}
