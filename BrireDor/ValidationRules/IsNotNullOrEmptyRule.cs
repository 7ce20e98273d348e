/*
 * Passes any value whose ToString() is neither null nor empty; null fails, while " " passes.
 */
namespace BrireDor.ValidationRules
{
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            return !string.IsNullOrEmpty(value?.ToString());
        }
    }
}
