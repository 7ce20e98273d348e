using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using BrireDor.Models;

namespace BrireDor.Services
{
    /// <summary>
    /// Service Factory
    /// </summary>
    public static class ServiceFactory
    {
        /// <summary>
        /// Discovery Service. A secondary environment that lets us tap into the main application to see what environments are available to the user.
        ///
        /// Should return a list of available 'environments' that can be used as `environmentHost` for all other services.
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetDiscoveryService()
        {
            // The BRIREDOR_DISCOVERY_URL environment variable overrides the default base URL. No
            // profile host is involved, so this works before any environment is chosen.
            return new OperationHelper(environment: System.Environment.GetEnvironmentVariable("BRIREDOR_DISCOVERY_URL") ?? "https://app.example/", endpoint: "user/hosts", postAllowed: true);
        }

        /// <summary>
        /// Login Service
        /// </summary>
        /// <param name="environmentHost">URI Prefix for the backend environment that will answer the request</param>
        /// <returns></returns>
        public static HttpOperation GetLoginService(string environmentHost)
        {
            // Login, two-factor, profile and password reset take the host as an argument instead
            // of reading Profile.Current().
            return new OperationHelper(environment: environmentHost, endpoint: "api/login", postAllowed: true);
        }

        /// <summary>
        /// Login 2Fa Service
        /// </summary>
        /// <param name="environmentHost">URI Prefix for the backend environment that will answer the request</param>
        /// <returns></returns>
        public static HttpOperation GetLogin2FaValidateService(string environmentHost)
        {
            return new OperationHelper(environment: environmentHost, endpoint: "api/two-factor-auth/validate", postAllowed: true);
        }

        /// <summary>
        /// Profile Service
        /// </summary>
        /// <param name="environmentHost">URI Prefix for the backend environment that will answer the request</param>
        /// <returns></returns>
        public static HttpOperation GetProfileService(string environmentHost)
        {
            // Called during SSO login before Profile.Current() exists. The Profile model makes
            // GetRequest turn an object response into a populated Profile.
            return new OperationHelper(environment: environmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/profile", model: new Profile(), getAllowed: true);
        }

        /// <summary>
        /// Passwords Reset Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetPasswordResetService(string environmentHost)
        {
            // POST only, with no model, so the result data is left as the base operation returns
            // it.
            return new OperationHelper(environment: environmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/password-reset", postAllowed: true);
        }

        /// <summary>
        /// Ad hoc Request Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetAdHocRequestService()
        {
            // From here on the host comes from Profile.Current(); with no stored profile, the
            // environment passed is null.
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/ad-hoc-requests", model: new Request(), getAllowed: true, postAllowed: true);
        }

        /// <summary>
        /// Ad hoc Review Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetAdHocReviewService()
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/ad-hoc-reviews", model: new Feedback(), getAllowed: true, postAllowed: true);
        }

        /// <summary>
        /// Ad hoc Review Mark as Read Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetAdHocReviewMarkReadService(Feedback feedback)
        {
            // feedback must be non-null. Its Id goes into the path, e.g.
            // "ad-hoc-reviews/42/mark-read".
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/ad-hoc-reviews/" + feedback.Id + "/mark-read", postAllowed: true);
        }

        /// <summary>
        /// Compliments Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetComplimentsService()
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/compliments", model: new Compliment(), getAllowed: true, postAllowed: true);
        }

        /// <summary>
        /// Compliments Mark as Read Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetComplimentsMarkReadService(Compliment compliment)
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/compliments/" + compliment.Id + "/mark-read", postAllowed: true);
        }

        /// <summary>
        /// Questionnaire Request Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetQuestionnaireRequestService()
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/questionnaire-requests", model: new Request(), getAllowed: true, postAllowed: true);
        }

        /// <summary>
        /// Questionnaire Review Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetQuestionnaireReviewService()
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/questionnaire-reviews", model: new Feedback(), getAllowed: true, postAllowed: true);
        }

        /// <summary>
        /// Questionnaires Review Mark as Read Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetQuestionnaireReviewMarkReadService(Feedback feedback)
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/questionnaire-reviews/" + feedback.Id + "/mark-read", postAllowed: true);
        }

        /// <summary>
        /// Questionnaires Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetQuestionnairesService(string category)
        {
            // A null or empty category lists all questionnaires. Any other value is appended
            // unescaped, so it must already be URL-safe.
            if (string.IsNullOrEmpty(category))
            {
                return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/questionnaires", model: new Questionnaire(), getAllowed: true);
            }
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/questionnaires?category=" + category, model: new Questionnaire(), getAllowed: true);
        }

        /// <summary>
        /// Groups Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetGroupsService()
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/groups", model: new Group(), getAllowed: true);
        }

        /// <summary>
        /// Contacts Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetContactsService()
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/users", model: new Contact(), getAllowed: true);
        }

        /// <summary>
        /// Messages Adhoc Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetAdhocMessagesService()
        {
            // Same path as the ad hoc request service, but role=reviewer is fixed and items parse
            // as Message.
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/ad-hoc-requests?role=reviewer", model: new Message(), getAllowed: true);
        }

        /// <summary>
        /// Messages Questionnarie Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetQuetionnarieMessagesService()
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/questionnaire-requests?role=reviewer", model: new Message(), getAllowed: true);
        }

        /// <summary>
        /// Messages  questionnarie feedback given Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetQuetionnarieFeedbackGivenService()
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/questionnaire-reviews?role=reviewer", model: new FeedbackGiven(), getAllowed: true);
        }

        /// <summary>
        /// Messages  Adhoc feedback given Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetAdhocFeedbackGivenService()
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/ad-hoc-reviews?role=reviewer", model: new FeedbackGiven(), getAllowed: true);
        }

        /// <summary>
        /// Questionnarie items Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetQuentionnarieItems(string id)
        {
            // id is appended to the path unescaped.
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/questionnaires/" + id, model: new Questionnaire(), getAllowed: true);
        }

        /// <summary>
        /// Get Compliments Given Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetComplimentsGivenService()
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/compliments?role=reviewer", model: new Compliment(), getAllowed: true);
        }

        /// <summary>
        /// Shares Adhoc feedback to a group Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetAdhocFeedbackShareService(string id)
        {
            // Share and unshare calls are POST only and carry no model.
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/ad-hoc-reviews/" + id + "/share", postAllowed: true);
        }

        /// <summary>
        /// UnShare Adhoc feedback to a group Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetAdhocFeedbackUnShareService(string id)
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/ad-hoc-reviews/" + id + "/unshare", postAllowed: true);
        }

        /// <summary>
        /// Shares Questionnaire feedback to a group Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetQuestionnaireFeedbackShareService(string id)
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/questionnaire-reviews/" + id + "/share", postAllowed: true);
        }

        /// <summary>
        ///  UnShares Questionnaire feedback to a group Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetQuestionnaireFeedbackUnShareService(string id)
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/questionnaire-reviews/" + id + "/unshare", postAllowed: true);
        }

        /// <summary>
        /// Share Compliment to a group Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetComplimentShareService(string id)
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/compliments/" + id + "/share", postAllowed: true);
        }

        /// <summary>
        ///  UnShare Compliment to a group Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetComplimentUnShareService(string id)
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/compliments/" + id + "/unshare", postAllowed: true);
        }

        /// <summary>
        ///  Patches an ad hoc review - needs payload
        /// </summary>
        /// <returns></returns>
        public static HttpOperation PatchAdhocReviewService(string id)
        {
            // The patch services set no model and enable no verb flags, so the PatchRequest
            // override leaves their ResultData untouched.
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/ad-hoc-reviews/" + id);
        }

        /// <summary>
        ///  Patches a questionaaire review - needs payload
        /// </summary>
        /// <returns></returns>
        public static HttpOperation PatchQuestionaaireReviewService(string id)
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/questionnaire-reviews/" + id);
        }

        /// <summary>
        ///  Patches a Compliment - needs payload
        /// </summary>
        /// <returns></returns>
        public static HttpOperation PatchComplimentService(string id)
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/compliments/" + id);
        }

        /// <summary>
        /// Notification Token Service
        /// The Endpoint for setting a mobile device up for push notifications.
        /// </summary>
        /// <returns></returns>
        public static HttpOperation NotificationTokenService()
        {
            // All four verbs are enabled. The WithID variant below targets a single token by
            // appending its Id.
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/pushtokens", model: new NotificationToken(), getAllowed: true, postAllowed: true, putAllowed: true, deleteAllowed: true);
        }

        public static HttpOperation NotificationTokenServiceWithID(string Id)
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/pushtokens/" + Id, model: new NotificationToken(), getAllowed: true, postAllowed: true, putAllowed: true, deleteAllowed: true);
        }

        /// <summary>
        /// Compliments Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetComplimentsService(string role, string fromDate, string toDate)
        {
            // role, fromDate and toDate are concatenated unescaped. A null value becomes empty,
            // giving "compliments?role=&from=&to=".
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/compliments?role=" + role + "&from=" + fromDate + "&to=" + toDate, model: new Compliment(), getAllowed: true, postAllowed: true);
        }

        /// <summary>
        /// AdHocReview Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation GetAdHocReviewService(string role, string fromDate, string toDate)
        {
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/ad-hoc-reviews?role=" + role + "&from=" + fromDate + "&to=" + toDate, model: new Feedback(), getAllowed: true);
        }

        /// <summary>
        /// Avatar Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation AvatarService(string userID)
        {
            // GET and PUT only; the settings page PUTs the base64 avatar here.
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: "api/" + HttpOperation.ApiVersion + "/avatars/" + userID, getAllowed: true, putAllowed: true);
        }

        /// <summary>
        /// TrackingEvent Service
        /// </summary>
        /// <returns></returns>
        public static HttpOperation TrackingEventService(string eventName)
        {
            // eventName becomes the last path segment, unescaped.
            return new OperationHelper(environment: Profile.Current()?.EnvironmentHost, endpoint: ("api/" + HttpOperation.ApiVersion) + "/track/" + eventName, postAllowed: true);
        }

        /// <summary>
        /// Internal Helper wrapper around HttpOperation that we can use to avoid rewriting the same get, put, post, and delete methods multiple times
        /// Override virtual methods inside this object to customize http calls on a per endpoint basis as needed.
        /// </summary>
        class OperationHelper : HttpOperation
        {
            /// <summary>
            /// Serves as a template: its runtime type is instantiated for each array element. For
            /// an object response the instance itself is filled and returned, so repeated GETs on
            /// one helper return the same object.
            /// </summary>
            ModelBase Model;

            /// <summary>
            /// Every verb flag defaults to false; each factory opts in only to the verbs its
            /// endpoint accepts.
            /// </summary>
            public OperationHelper(string environment, string endpoint, ModelBase model = null, bool getAllowed = false, bool postAllowed = false, bool putAllowed = false, bool deleteAllowed = false) : base(environment, endpoint)
            {
                this.AllowGetRequest = getAllowed;
                this.AllowPostRequest = postAllowed;
                this.AllowPutRequest = putAllowed;
                this.AllowDeleteRequest = deleteAllowed;
                this.Model = model;
            }

            public override async Task<RequestResult> GetRequest()
            {
                var result = await base.GetRequest();

                // If we have a model + results available then parse the JSON giving us a prefilled model in the `RequestResult.ResultData`
                if (Model != null && result.ResultData != null)
                {
                    // An array becomes a List<ModelBase>, not a typed list, so a GetType() check
                    // against a model type fails for it. Each element must be a JSON object, and
                    // the model type needs a public parameterless constructor.
                    if (result.ResultData != null && result.ResultData.GetType() == typeof(JArray))
                    {
                        var list = new System.Collections.Generic.List<ModelBase>();
                        var type = Model.GetType();
                        foreach (JObject o in (JArray)result.ResultData)
                        {
                            var _model = (ModelBase)Activator.CreateInstance(type);
                            _model.PopulateFromJson(json: o);
                            list.Add(_model);
                        }
                        result.ResultData = list;
                    }
                    else
                    {
                        // Any non-array result is cast to JObject, so a scalar JSON response
                        // throws here.
                        Model.PopulateFromJson(json: (JObject)result.ResultData);
                        result.ResultData = Model;
                    }
                }
                return result;
            }

            /// <summary>
            /// Same conversion as GetRequest, applied to PATCH responses.
            /// </summary>
            public override async Task<RequestResult> PatchRequest(object data)
            {
                var result = await base.PatchRequest(data);

                // If we have a model + results available then. parse the JSON giving us a prefilled model in the `RequestResult.ResultData`
                if (Model != null && result.ResultData != null)
                {
                    if (result.ResultData != null && result.ResultData.GetType() == typeof(JArray))
                    {
                        var list = new System.Collections.Generic.List<ModelBase>();
                        var type = Model.GetType();
                        foreach (JObject o in (JArray)result.ResultData)
                        {
                            var _model = (ModelBase)Activator.CreateInstance(type);
                            _model.PopulateFromJson(json: o);
                            list.Add(_model);
                        }
                        result.ResultData = list;
                    }
                    else
                    {
                        Model.PopulateFromJson(json: (JObject)result.ResultData);
                        result.ResultData = Model;
                    }
                }
                return result;
            }

        }
    }
}
