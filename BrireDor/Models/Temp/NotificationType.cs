/*
 * Lists five notification kinds for compliments and for reviews received or requested.
 */
namespace BrireDor.Models.Temp
{
	public enum NotificationType
	{
		Compliment_Received,
		Questionnaire_Review_Received,
		Adhoc_Review_Received,
		Questionnaire_Review_Requested,
		Adhoc_Review_Requested
	}
}
