/*
 * Lists questionnaire element kinds, with Invalid as the zero default.
 */
namespace BrireDor.Models
{
	public enum QuestionnaireElementType
	{
		Invalid,
		Text,
		MultipleChoice,
		RangeInput,
		RatingInput,
		TextInput
	}
}
