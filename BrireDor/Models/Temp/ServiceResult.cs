/*
 * Wraps a call's result with a success flag and an error message; by default it reports success
 * with an empty message.
 */
namespace BrireDor.Models.Temp
{
    public class ServiceResult<T>
    {
        public ServiceResult(T result, bool isSuccess = true, string errorMessage = "")
        {
            this.Result = result;
            this.IsSuccess = isSuccess;
            this.ErrorMessage = errorMessage;
        }

        public bool IsSuccess { get; set; }
        public string ErrorMessage { get; set; }
        public T Result { get; set; }
    }
}
