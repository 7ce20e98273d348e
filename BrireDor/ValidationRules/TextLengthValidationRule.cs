/*
 * Accepts a string whose length lies in the inclusive range from minLength to maxLength. Null or
 * empty input passes only when isRequired is false.
 */
namespace BrireDor.ValidationRules
{
    public class TextLengthValidationRule : IValidationRule<string>
    {
        private readonly int minLength;
        private readonly int maxLength;
        private readonly bool isRequired;

        public string ValidationMessage { get; set; }

        public TextLengthValidationRule(int minLength, int maxLength, bool isRequired = true)
        {
            this.minLength = minLength;
            this.maxLength = maxLength;
            this.isRequired = isRequired;
        }

        public bool Check(string value)
        {
            // Empty input skips the length test. With min 3 and isRequired false, "" passes while
            // "ab" fails.
            if (string.IsNullOrEmpty(value))
            {
                return !isRequired;
            }

            return value.Length >= minLength && value.Length <= maxLength;
        }
    }
}
