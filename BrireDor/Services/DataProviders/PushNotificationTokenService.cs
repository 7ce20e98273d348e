/*
 * Keeps one push token in local storage and registers it with the server. Passing a new token
 * replaces the stored one and posts it; the overload with no argument re-posts the stored token.
 * Posting requires a current profile and a non-empty registration id. It compares the token
 * against the server's list and either creates it and saves the returned id, or copies the
 * existing server id, then updates the local record. Deletion calls the server with the stored
 * TokenID.
 */
namespace BrireDor.Services.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Models;
    using Newtonsoft.Json.Linq;
    using Storage;

    public class PushNotificationTokenService : DataProvider<NotificationToken>
    {
        public async Task UpdatePushNotificationToken()
        {
            var savedItems = await GetAllFromStorage<NotificationToken>();
            // A null result does nothing. An empty list gives a null token, which
            // PostPushNotificationToken skips through its RegistrationID check.
            if (savedItems != null)
            {
                var storedToken = savedItems?.FirstOrDefault();
                await PostPushNotificationToken(storedToken);
            }
        }

        public async Task UpdatePushNotificationToken(string token)
        {
            var newToken = new NotificationToken();
            newToken.RegistrationID = token;

            // The table is truncated before the insert, so storage holds exactly one token, and
            // the later Update changes that record.
            await Database.Instance().Truncate<NotificationToken>();
            await StoreAllAsync(new List<NotificationToken> { newToken });
            await PostPushNotificationToken(newToken);
        }

        private async Task PostPushNotificationToken(NotificationToken token)
        {
            if (Profile.Current() != null)
            {
                if (!string.IsNullOrEmpty(token?.RegistrationID))
                {
                    var pushNotificationService = ServiceFactory.NotificationTokenService();
                    var allTokens = await GetAllFromOperation<NotificationToken>(pushNotificationService);
                    // If the server's list is null, nothing is posted or saved.
                    if (allTokens != null)
                    {
                        // A token already registered on the server is not posted again; only its
                        // server id is copied into the local record.
                        var currentToken = allTokens.Where(ID => ID.RegistrationID == token.RegistrationID).FirstOrDefault();
                        if (currentToken == null)
                        {
                            // The body is an anonymous object with a single lowercase "token"
                            // field. The new id is read from the "id" value of the JSON result.
                            var tokenObject = new { token = token.RegistrationID };
                            var result = await pushNotificationService.PostRequest(tokenObject);
                            if (result != null && string.IsNullOrEmpty(result.ErrorMessage))
                            {
                                token.TokenID = ((JObject)result.ResultData).Value<string>("id");
                                await Database.Instance().Update(token);
                            }
                        }
                        else
                        {
                            token.TokenID = currentToken.TokenID;
                            await Database.Instance().Update(token);
                        }
                    }
                }
            }
        }

        public async Task DeletePushNotificationToken()
        {
            var savedItems = await GetAllFromStorage<NotificationToken>();
            // Only the first stored token is deleted, through its TokenID. The local record is
            // left in storage.
            if (savedItems?.Count > 0)
            {
                var firstSavedItem = savedItems.FirstOrDefault();
                var pushNotificationIDService = ServiceFactory.NotificationTokenServiceWithID(firstSavedItem.TokenID);

                await pushNotificationIDService.DeleteRequest(string.Empty);
            }
        }

        // This class is not for returning notification tokens . Its just for update and delete of the token
        // As of this implementation one device or user will have only one token. Thus , reading from the generic data provider is overriden and returns nothing.
        public override Task<List<NotificationToken>> GetAll()
        {
            return null;
        }
    }
}
