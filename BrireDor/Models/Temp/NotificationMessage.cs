/*
 * Describes a notification with an ID, title, message, host and NotificationType. The type can be
 * set directly or through the write-only NotificationTypeString, which maps snake-case type
 * strings to the enum.
 */
namespace BrireDor.Models.Temp
{
    public class NotificationMessage
    {
        public string UniqueID { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Host { get; set; }
        public NotificationType NotificationType { get; set; }
        public string NotificationTypeString
        {
            set
            {
                // Exact, case-sensitive match: "compliment_received" sets Compliment_Received,
                // while an unknown string such as "compliment" leaves NotificationType unchanged.
                switch (value)
                {
                    case "compliment_received":
                        this.NotificationType = NotificationType.Compliment_Received;
                        return;
                    case "questionnaire_review_received":
                        this.NotificationType = NotificationType.Questionnaire_Review_Received;
                        return;
                    case "ad_hoc_review_received":
                        this.NotificationType = NotificationType.Adhoc_Review_Received;
                        return;
                    case "questionnaire_request_received":
                        this.NotificationType = NotificationType.Questionnaire_Review_Requested;
                        return;
                    case "ad_hoc_request_received":
                        this.NotificationType = NotificationType.Adhoc_Review_Requested;
                        return;
                }
            }
        }
    }
}
