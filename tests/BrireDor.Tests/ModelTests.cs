/*
 * Unit tests for reading models from JSON and for the round trips through their stored forms, with
 * no backend involved. Parse creates a model and fills it through PopulateFromJson. The Populate
 * methods link stored rows back to contacts and questionnaires by email or id. The cases cover
 * sign-in settings, requests, feedback, goals, compliment types, push settings, app links, groups,
 * questionnaire elements with their limits, and saved portfolio items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BrireDor.Models;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BrireDor.Tests
{
    public class ModelTests
    {
        static T Parse<T>(string json) where T : ModelBase, new()
        {
            var model = new T();
            // Single quotes become double quotes so the JSON in the tests reads easily, which
            // means the test JSON cannot contain apostrophes.
            model.PopulateFromJson(JObject.Parse(json.Replace('\'', '"')));
            return model;
        }

        /// <summary>
        /// Shared contacts that PopulateSharedContacts and the other Populate methods match by id
        /// or email.
        /// </summary>
        static readonly List<Contact> Contacts = new List<Contact>
        {
            new Contact { Id = "u1", Email = "ann@acme.test", Name = "Ann" },
            new Contact { Id = "u2", Email = "bob@acme.test", Name = "Bob" },
        };

        [Theory]
        [InlineData("{'host':'acme.test:8443','organization':'Acme','authentication':{'password':true,'sso':{'provider':'azure','url':'https://sso.test/'}}}", true, "azure")]
        [InlineData("{'host':'acme.test:8443','organization':'Acme','authentication':{'password':false}}", false, null)]
        public void DiscoveredEnvironmentTellsHowToSignIn(string json, bool password, string provider)
        {
            var environment = Parse<Environment>(json);

            Assert.Equal("acme.test:8443", environment.Host);
            Assert.Equal("Acme", environment.Organisation);
            Assert.Equal(password, environment.Authentication.IsPasswordEnabled);
            // Without an "sso" object, SSO is null and the provider reads as null.
            Assert.Equal(provider, environment.Authentication.SSO?.Provider);
        }

        [Theory]
        [InlineData("{'id':'r1','question':'How did I present?','subject':'Talk','reviewer':{'email':'ann@acme.test'}}", "How did I present?", true)]
        [InlineData("{'id':'r2','subject':'Talk','reviewer':{'email':'ann@acme.test'},'questionnaire':{'id':'q1','name':'360'}}", "Talk", false)]
        public void RequestPrefersQuestionAndIsAdHocWithoutQuestionnaire(string json, string subject, bool adHoc)
        {
            // Subject is taken from "question" when it is present and from "subject" otherwise; a
            // request is ad hoc only when it has no questionnaire.
            var request = Parse<Request>(json);

            Assert.Equal(subject, request.Subject);
            Assert.Equal(adHoc, request.IsAdHoc);
            Assert.Equal("ann@acme.test", request.ReviewerEmail);
        }

        [Fact]
        public void FeedbackReadsScoreReactionAndSharing()
        {
            // A null score reads as 0 and a "read" timestamp makes it read. shared_with mixes a
            // bare id, an object with an id, and g1, which is not in Contacts.
            var feedback = Parse<Feedback>("{'id':'f1','question':'Q','score':null,'comment':'Well done','read':'2020-01-31T10:00:00Z','reaction':{'helpful':true,'message':'Thanks'},'shared_with':['u1',{'id':'u2'},'g1']}");
            feedback.PopulateSharedContacts(Contacts);

            Assert.Equal(0, feedback.Score);
            Assert.True(feedback.IsRead);
            Assert.True(feedback.Reaction.IsHelpful);
            Assert.Equal("Thanks", feedback.Reaction.ReactionMessage);
            // Only u1 and u2 are found in Contacts, so g1 is dropped.
            Assert.Equal(new[] { "u1", "u2" }, feedback.SharedWithContacts.Select(c => c.Id));
        }

        [Fact]
        public void MessageReadsGoalsOfAdHocRequestsOnly()
        {
            // A date-only "due" value is parsed, and a null "due" stays null.
            var adHoc = Parse<Message>("{'id':'m1','question':'Q','reviewee':{'email':'bob@acme.test','name':'Bob'},'goals':[" +
                "{'id':'g1','title':'Speak up','owner':'bob','created':'2020-01-01T00:00:00Z','due':'2020-06-01','status':{'type':'open'}}," +
                "{'id':'g2','title':'Listen','created':'2020-01-01T00:00:00Z','due':null,'status':{'type':'done'}}]}");
            var questionnaire = Parse<FeedbackGiven>("{'id':'m2','subject':'S','reviewee':{'email':'bob@acme.test'},'questionnaire':{'id':'q1'}}");

            Assert.Equal("bob@acme.test", adHoc.RevieweeEmail);
            Assert.Equal(new[] { "Speak up", "Listen" }, adHoc.Goals.Select(g => g.GoalTitle));
            Assert.Equal(new System.DateTime(2020, 6, 1), adHoc.Goals[0].DueDateTime);
            Assert.Null(adHoc.Goals[1].DueDateTime);
            Assert.Equal("done", adHoc.Goals[1].Status);
            // The questionnaire-based FeedbackGiven gets no Goals list at all.
            Assert.Null(questionnaire.Goals);
        }

        [Fact]
        public void StoredRowsGetTheirContactsAndQuestionnaireBack()
        {
            var request = new Request { Id = "r1", ReviewerEmail = "ann@acme.test", QuestionnaireId = "q1" };
            // With no reviewer email, PopulateReviewer leaves Reviewer null.
            var withoutReviewer = new Request { Id = "r2" };
            var message = new Message { Id = "m1", RevieweeEmail = "bob@acme.test" };
            var compliment = new Compliment { Id = "c1", FromContactEmail = "ann@acme.test", ToContactEmail = "bob@acme.test" };

            request.PopulateReviewer(Contacts);
            withoutReviewer.PopulateReviewer(Contacts);
            request.PopulateQuestionnaire(new[] { new Questionnaire { Id = "q1", Name = "360" } });
            message.PopulateReviewee(Contacts);
            compliment.PopulateContacts(Contacts);

            Assert.Equal("Ann", request.Reviewer.Name);
            Assert.Null(withoutReviewer.Reviewer);
            Assert.Equal("360", request.Questionnaire.Name);
            Assert.Equal("Bob", message.Reviewee.Name);
            Assert.Equal("Ann", compliment.FromContact.Name);
            Assert.Equal("Bob", compliment.ToContact.Name);
        }

        [Theory]
        [InlineData("'flowers'", ComplimentType.Flowers)]
        [InlineData("2", ComplimentType.Champagne)]
        [InlineData("'cake'", ComplimentType.Cake)]
        public void ComplimentTypeIsReadFromNameOrNumberAndWrittenAsName(string type, ComplimentType expected)
        {
            var compliment = Parse<Compliment>("{'id':'c1','type':" + type + ",'comment':'Great','public':true,'from':{'email':'ann@acme.test'},'to':{'email':'bob@acme.test'}}");

            Assert.Equal(expected, compliment.Type);
            // TypeAsString must write a name that parses back to the same value, whether the input
            // was a name or a number.
            Assert.Equal(expected, Parse<Compliment>("{'type':'" + Compliment.TypeAsString(expected) + "'}").Type);
            Assert.True(compliment.IsPublic);
            Assert.Equal("ann@acme.test", compliment.FromContactEmail);
            Assert.Equal("bob@acme.test", compliment.ToContactEmail);
        }

        [Fact]
        public void ProfileReadsPushSettings()
        {
            var profile = Parse<Profile>("{'id':'u1','name':'Ann','email':'ann@acme.test','avatar':'https://acme.test/a.png','pushnotification_settings':{'compliments':true,'reviews':false}}");

            Assert.True(profile.IsPushComplimentEnabled);
            Assert.False(profile.IsPushReviewsEnabled);
        }

        [Fact]
        public void AppLinkWithoutQueryNamesItsItem()
        {
            // UrlData returns JSON whose UniqueID is the last path segment, "c1" here.
            Assert.Equal("c1", JObject.Parse(BrireDor.Helpers.GlobalHelpers.UrlData("https://acme.test/app/compliments/c1")).Value<string>("UniqueID"));
        }

        [Fact]
        public void GroupKeepsNonEmptyQuestionnaireIds()
        {
            var group = Parse<Group>("{'id':'g1','name':'Team','questionnaires':['q1','',null,'q2']}");

            // The empty and null entries are dropped and the order of the rest is kept.
            Assert.Equal(new[] { "q1", "q2" }, group.QuestionnaireIds);
        }

        /// <summary>
        /// Shared questionnaire fixture. The header is "large", the text size is "huge", the range
        /// value 11 is above its max, the rating value is 0 and one type is numeric; type 9,
        /// "slider" and the bare string are not elements.
        /// </summary>
        const string QuestionnaireJson = "{'id':'q1','name':'360','items':[" +
            "{'type':'header','text':'Intro','size':'large'}," +
            "{'type':'text','text':'Body','size':'huge'}," +
            "{'type':'multiple_choice','min_select':1,'max_select':1,'choices':['Yes','No'],'value':['No']}," +
            "{'type':'range_input','min':1,'max':10,'step':1,'value':11}," +
            "{'type':'rating_input','stars':5,'value':0}," +
            "{'type':'text_input','lines':3,'value':'Fine'}," +
            "{'type':5,'lines':1}," +
            "{'type':9}," +
            "{'type':'slider','min':1,'max':5}," +
            "'not an element']}";

        [Fact]
        public void QuestionnaireParsesEveryElementType()
        {
            var items = Parse<Questionnaire>(QuestionnaireJson).Items;

            // Seven of the ten entries survive, and numeric type 5 reads as TextInput.
            Assert.Equal(new[] { QuestionnaireElementType.Text, QuestionnaireElementType.Text, QuestionnaireElementType.MultipleChoice,
                QuestionnaireElementType.RangeInput, QuestionnaireElementType.RatingInput, QuestionnaireElementType.TextInput,
                QuestionnaireElementType.TextInput }, items.Select(i => i.Type));
            Assert.Equal(QuestionnaireTextElementSize.HeaderLarge, ((QuestionnaireTextElement)items[0]).Size);
            // The unknown size "huge" reads as Body.
            Assert.Equal(QuestionnaireTextElementSize.Body, ((QuestionnaireTextElement)items[1]).Size);
            Assert.Equal(new[] { "No" }, ((MultipleChoiceInputElement)items[2]).Value);
            // 11 is brought down to max 10.
            Assert.Equal(10, ((RangeInputElement)items[3]).Value);
            var rating = (RatingInputElement)items[4];
            Assert.Equal(5, rating.Max);
            // A rating of 0 is raised to 1.
            Assert.Equal(1, rating.Value);
            Assert.Equal("Fine", ((TextInputElement)items[5]).Value);
        }

        [Theory]
        [InlineData(-3, 1)]
        [InlineData(7, 7)]
        [InlineData(11, 10)]
        public void RangeAnswerIsClampedToItsBounds(int value, int expected)
        {
            var range = (RangeInputElement)QuestionnaireElement.ParseFromJson(JObject.Parse("{\"type\":\"range_input\",\"min\":1,\"max\":10,\"value\":" + value + "}"));

            Assert.Equal(expected, range.Value);
        }

        [Fact]
        public void CompletedQuestionnaireSurvivesStorage()
        {
            var feedback = new Feedback { Questionnaire = Parse<Questionnaire>(QuestionnaireJson) };

            // Assigning CompletedQuestionnaire to a new Feedback must rebuild Questionnaire with
            // its items and their answers.
            var stored = new Feedback { CompletedQuestionnaire = feedback.CompletedQuestionnaire };

            var items = stored.Questionnaire.Items;
            Assert.Equal("360", stored.Questionnaire.Name);
            Assert.Equal(feedback.Questionnaire.Items.Select(i => i.Type), items.Select(i => i.Type));
            Assert.Equal("Intro", ((QuestionnaireTextElement)items[0]).Text);
            Assert.Equal(new[] { "Yes", "No" }, ((MultipleChoiceInputElement)items[2]).Choices);
            Assert.Equal(new[] { "No" }, ((MultipleChoiceInputElement)items[2]).Value);
            Assert.Equal(10, ((RangeInputElement)items[3]).Value);
            Assert.Equal(5, ((RatingInputElement)items[4]).Max);
            Assert.Equal("Fine", ((TextInputElement)items[5]).Value);
        }

        [Fact]
        public void PortfolioKeepsItsItemsAndTheirTypes()
        {
            var compliment = Parse<Compliment>("{'id':'c1','type':'champagne','comment':'Great','created':'2020-02-01T00:00:00Z'}");
            var feedback = Parse<Feedback>("{'id':'f1','question':'Q','score':8,'comment':'Good'}");
            // One item of each OverviewType, built from the same two models.
            var received = new ObservableCollection<ListViewItem<OverviewItem>>
            {
                ListViewItem<OverviewItem>.FromCompliment(compliment, OverviewType.ComplimentReceived),
                ListViewItem<OverviewItem>.FromFeedback(feedback, OverviewType.FeedbackReceived),
                ListViewItem<OverviewItem>.FromCompliment(compliment, OverviewType.ComplimentGiven),
                ListViewItem<OverviewItem>.FromFeedback(feedback, OverviewType.FeedbackGiven),
            };
            // The image path is set only on the first item, to check that it survives the round
            // trip.
            received[0].PortfolioImagePath = "photo.jpg";
            var saved = new PortfolioItem { PortfolioOverviewItems = received };

            // Saving through portfolioOverviewItemsJson and reading back must restore the types,
            // the model subclasses and the image path.
            var items = new PortfolioItem { portfolioOverviewItemsJson = saved.portfolioOverviewItemsJson }.PortfolioOverviewItems;

            Assert.Equal(new[] { OverviewType.ComplimentReceived, OverviewType.FeedbackReceived, OverviewType.ComplimentGiven, OverviewType.FeedbackGiven }, items.Select(i => i.OverviewType));
            Assert.Equal(ComplimentType.Champagne, ((Compliment)items[0].Model).Type);
            Assert.Equal("photo.jpg", items[0].PortfolioImagePath);
            Assert.Equal(8, ((Feedback)items[1].Model).Score);
        }
    }
}
