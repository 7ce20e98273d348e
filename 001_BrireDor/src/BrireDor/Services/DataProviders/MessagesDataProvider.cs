namespace BrireDor.Services.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Models;
    using Storage;

    public class MessagesDataProvider : DataProvider<Message>
    {
        public async override Task<List<Message>> GetAll()
        {
            try
            {
                var adhocMessages = await GetAllFromOperation<Message>(ServiceFactory.GetAdhocMessagesService());
                var questionnaireMessages = await GetAllFromOperation<Message>(ServiceFactory.GetQuetionnarieMessagesService());
                var items = MergeLists(adhocMessages, questionnaireMessages);
                if (items == null)
                {
                    items = await GetAllFromStorage<Message>();
                    var questionnaires = await new QuestionnaireDataProvider().GetAll();
                    var contacts = await new ContactDataProvider().GetAll();

                    if (questionnaires != null && contacts != null)
                    {
                        foreach (var message in items)
                        {
                            message.PopulateQuestionnaire(questionnaires);
                            message.PopulateReviewee(contacts);
                        }
                    }
                }
                else if (items.Count > 0)
                {
                    await Database.Instance().Truncate<Message>();
                    await StoreAllAsync(items);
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
