/*
 * Holds one article as read back: its author, title, description, published flag and creation
 * time.
 */
namespace PrivoRo.Models.Read
{
    public class ReadDetailViewModel
    {
        public long ArticleId { get; set; }
        public long UserId { get; set; }
        public string ArticleTitle { get; set; }
        public string Description { get; set; }
        public bool IsPublished { get; set; }
        public long CreatedOn { get; set; }
    }
}
