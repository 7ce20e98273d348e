/*
 * Validates a string against a regular expression built once in the constructor; null always
 * fails.
 */
using System.Text.RegularExpressions;

namespace BrireDor.ValidationRules
{
    public class RegexValidationRule : IValidationRule<string>
    {
        private readonly Regex regex;

        public string ValidationMessage { get; set; }

        public RegexValidationRule(string pattern)
        {
            regex = new Regex(pattern);
        }

        public static RegexValidationRule EmailRule()
        {
            return new RegexValidationRule(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        public bool Check(string value)
        {
            return value != null && regex.IsMatch(value);
        }
    }
}
