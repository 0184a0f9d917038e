/*
 * Data shapes for notifications: a per-module count of unseen ones, list entries with their type
 * and seen flag, and the request that marks a single notification as seen.
 */
namespace PrivoRo.Models.Notification
{
    /// <summary>The caller's unseen notifications, counted by the module their type belongs to.</summary>
    public class NotificationCountViewModel
    {
        public int ArticleNotification { get; set; }
        public int BandNotification { get; set; }
        public int DiscussNotification { get; set; }
        public int ForSaleNotification { get; set; }
        public int LearnNotification { get; set; }
        public int PlayNotification { get; set; }
        public int RecordNotification { get; set; }
        public int SpaceNotification { get; set; }
        public int BeatNotification { get; set; }
    }

    public class NotificationViewModel
    {
        public long NotificationId { get; set; }
        public int NotificationType { get; set; }
        /// <summary>
        /// Turned on for one notification by a NotificationSeenRequestViewModel naming its
        /// NotificationId.
        /// </summary>
        public bool IsSeen { get; set; }
        public long CreatedOn { get; set; }
    }

    /// <summary>
    /// Carries no fields, so every such request looks the same.
    /// </summary>
    public class NotificationRequestViewModel
    {
    }

    public class NotificationSeenRequestViewModel
    {
        public long NotificationId { get; set; }
    }
}
