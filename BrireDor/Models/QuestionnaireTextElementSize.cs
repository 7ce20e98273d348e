/*
 * Lists questionnaire text sizes, with Body as the zero default.
 */
namespace BrireDor.Models
{
	public enum QuestionnaireTextElementSize
	{
		Body,
		HeaderSmall,
		HeaderMedium,
		HeaderLarge
	}
}
