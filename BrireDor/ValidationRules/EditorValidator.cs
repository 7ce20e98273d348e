/*
 * Ties a StringValidator to one Editor; Validate() checks the editor's current text against every
 * given rule.
 */
using Xamarin.Forms;

namespace BrireDor.ValidationRules
{
    public class EditorValidator : StringValidator
    {
        private readonly Editor editor;

        public EditorValidator(Editor editor, params IValidationRule<string>[] validationRules) : base(validationRules)
        {
            this.editor = editor;
        }

        public bool Validate()
        {
            return Validate(editor.Text);
        }
    }
}
