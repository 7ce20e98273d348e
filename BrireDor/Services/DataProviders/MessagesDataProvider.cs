namespace BrireDor.Services.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Models;

    public class MessagesDataProvider : DataProvider<Message>
    {
        public async override Task<List<Message>> GetAll()
        {
            try
            {
                var adhocMessages = await GetAllFromOperation<Message>(ServiceFactory.GetAdhocMessagesService());
                var questionnaireMessages = await GetAllFromOperation<Message>(ServiceFactory.GetQuetionnarieMessagesService());
                var fetched = MergeLists(adhocMessages, questionnaireMessages);
                // Stores the merged fetch, or returns stored messages when both requests failed.
                var items = await StoreOrRestore(fetched);
                // Only messages restored from storage are linked here. Fetched messages are
                // returned as they are.
                if (fetched == null)
                {
                    var questionnaires = await new QuestionnaireDataProvider().GetAll();
                    var contacts = await new ContactDataProvider().GetAll();

                    // If either lookup returns null, restored messages are returned without links.
                    if (questionnaires != null && contacts != null)
                    {
                        foreach (var message in items)
                        {
                            message.PopulateQuestionnaire(questionnaires);
                            message.PopulateReviewee(contacts);
                        }
                    }
                }

                return items;
            }
            catch (ArgumentNullException)
            {
                return new List<Message>();
            }
        }
    }
}
