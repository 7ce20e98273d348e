/*
 * Ties a StringValidator to one Entry; Validate() reads the entry's Text at call time and passes
 * it to every rule.
 */
using Xamarin.Forms;

namespace BrireDor.ValidationRules
{
    public class EntryValidator : StringValidator
    {
        private readonly Entry entry;

        public EntryValidator(Entry entry, params IValidationRule<string>[] validationRules) : base(validationRules)
        {
            this.entry = entry;
        }

        public bool Validate()
        {
            return Validate(entry.Text);
        }
    }
}
