/*
 * Holds one HTTP call's outcome: status, error text, cancellation flag and parsed payload.
 */
using System;
using System.Linq;
using System.Net;

namespace BrireDor.Services
{
    public class RequestResult
    {
        public HttpStatusCode StatusCode;
        public string ErrorMessage;
        public bool ISTaskCancelled;
        public object ResultData;

        public RequestResult(string errorMessage = "", bool isTaskCancelled = false)
        {
            this.ErrorMessage = errorMessage;
            this.ISTaskCancelled = isTaskCancelled;
        }

        /// <summary>
        /// A result built without a response keeps status 0, which is not in the success list, so
        /// it reports failure.
        /// </summary>
        public bool Success()
        {
            return HttpOperation.StatusSuccessCodes.Contains(StatusCode);
        }
    }
}
