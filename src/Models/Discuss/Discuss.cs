/*
 * Data shapes for discussion topics and their comments. A topic is known by its id and title, and
 * its listing form inherits that and adds the author and counts. Each comment names its topic and
 * carries a CommentType that says what kind of content it holds.
 */
namespace PrivoRo.Models.Discuss
{
    public class TopicViewModel
    {
        public long TopicId { get; set; }
        public string Title { get; set; }
    }

    /// <summary>A topic as listed: its author, when it was written and last commented on, and its counts.</summary>
    public class AdvancedTopicViewModel : TopicViewModel
    {
        public long UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public long CreatedOn { get; set; }
        public long LastCommentOn { get; set; }
        public int CommentCount { get; set; }
        public int LikeCount { get; set; }
    }

    public class TopicCommentViewModel
    {
        public long CommentId { get; set; }
        public long TopicId { get; set; }
        public long UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public CommentType CommentType { get; set; }
        public string CommentText { get; set; }
        public string MediaURL { get; set; }
        public long CreatedOn { get; set; }
    }

    public class TopicCommentsRequestViewModel
    {
        public long TopicId { get; set; }
        public long CommentId { get; set; }
    }

    /// <summary>
    /// Values start at 1, so a CommentType property left at its default of 0 matches none of the
    /// named members.
    /// </summary>
    public enum CommentType
    {
        Text = 1,
        Audio = 2,
        Video = 3,
        Image = 4
    }
}
