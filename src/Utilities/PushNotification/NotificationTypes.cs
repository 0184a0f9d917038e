namespace PrivoRo.Utilities.PushNotification
{
    // The notification types share one numbering: 1 and 2 are PrivoRo.Models.Common.NotificationType (Play, Space),
    // 3 Discuss, 4 and 5 Record, 6 and 7 Beats; LearnBL passes its own 21 to 30.

    public enum NotificationSendTo
    {
        TopicComment = 3
    }

    public enum PushNotificationEnums
    {
        Testimonial_Add_Band = 4,
        Upload_Track_Now_Available = 5
    }

    public static class Constants
    {
        public enum NOTIFICATION_TYPE
        {
            RECEIVE_BEAT = 6,
            ITEM_PROMOTED = 7
        }
    }
}
