/*
 * Holds string rules and passes a value only if every rule's Check passes. All stops at the first
 * failing rule, and with no rules at all it returns true.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrireDor.ValidationRules
{
    public class StringValidator
    {
        public List<IValidationRule<string>> ValidationRules { get; }

        public StringValidator(params IValidationRule<string>[] validationRules)
        {
            ValidationRules = validationRules.ToList();
        }

        public bool Validate(string value)
        {
            return ValidationRules.All(rule => rule.Check(value));
        }
    }
}
