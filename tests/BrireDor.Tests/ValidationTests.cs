/*
 * Runs the text-length and email rules against fixed inputs, then attaches rules to an entry and
 * an editor to show that each Validate call checks the control's current text.
 */
using BrireDor.ValidationRules;
using Xamarin.Forms;
using Xunit;

namespace BrireDor.Tests
{
    public class ValidationTests
    {
        /// <summary>
        /// Null fails when required; empty passes when not required; two characters are under a
        /// minimum of three; eleven are over the fixed maximum of ten.
        /// </summary>
        [Theory]
        [InlineData(null, 1, true, false)]
        [InlineData("", 0, false, true)]
        [InlineData("ab", 3, true, false)]
        [InlineData("abcdefghijk", 1, true, false)]
        [InlineData("abc", 1, true, true)]
        public void TextLengthRule(string text, int minLength, bool isRequired, bool expected)
        {
            Assert.Equal(expected, new TextLengthValidationRule(minLength, maxLength: 10, isRequired: isRequired).Check(text));
        }

        /// <summary>
        /// A domain with no dot, a space in the local part and null are all rejected.
        /// </summary>
        [Theory]
        [InlineData("ann@acme.test", true)]
        [InlineData("ann@acme", false)]
        [InlineData("ann smith@acme.test", false)]
        [InlineData(null, false)]
        public void EmailRule(string text, bool expected)
        {
            Assert.Equal(expected, RegexValidationRule.EmailRule().Check(text));
        }

        [Fact]
        public void ValidatorsCheckEveryRuleOnTheControlsText()
        {
            var entry = new Entry();
            var emailValidator = new EntryValidator(entry, new IsNotNullOrEmptyRule<string>(), new TextLengthValidationRule(1, 255, false), RegexValidationRule.EmailRule());
            var editor = new Editor { Text = new string('x', 1001) };
            var editorValidator = new EditorValidator(editor, new TextLengthValidationRule(1, maxLength: 1000, isRequired: false));

            // The new entry has no text yet, so the not-null-or-empty rule fails.
            Assert.False(emailValidator.Validate());
            entry.Text = "ann@acme.test";
            Assert.True(emailValidator.Validate());
            // 1001 characters exceed the editor's 1000 limit; the empty text then passes because
            // this length rule is not required.
            Assert.False(editorValidator.Validate());
            editor.Text = "";
            Assert.True(editorValidator.Validate());
        }
    }
}
