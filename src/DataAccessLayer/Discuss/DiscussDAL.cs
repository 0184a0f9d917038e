/*
 * Reads and changes discussion topics, their comments and likes through DbHelper, which binds its
 * values to @p0, @p1, ... in argument order. One visibility rule repeats across the SQL: a topic,
 * and so its comments, is shown when it is published or when the caller wrote it. Edits, deletes
 * and publish toggles of a topic, and deletes of a comment, match on both the row's id and the
 * caller's UserId. So a zero row count means the row is missing or belongs to someone else, and
 * DbHelper.Changed turns that into a refusal. Topic lists page through DbHelper.Page, ten rows at
 * a time. Comment lists are also anchored on a CommentId.
 */
using PrivoRo.Models.Common;
using PrivoRo.Models.Discuss;
using System.Collections.Generic;

namespace PrivoRo.DataAccessLayer.Discuss
{
    /// <summary>
    /// Topics, their comments and likes. A topic is seen by all while published and always by its author; comment
    /// lists run newest first.
    /// </summary>
    public class DiscussDAL
    {
        /// <summary>
        /// Each topic row carries its author's names and three per-topic aggregates. LastCommentOn
        /// is 0 when the topic has no comments, so it still compares as a number in
        /// LatestActivityFirst. The trailing space lets a WHERE clause follow directly.
        /// </summary>
        private const string TopicColumns = "SELECT t.TopicId, t.Title, t.UserId, u.FirstName, u.LastName, t.CreatedOn, "
            + "(SELECT IFNULL(MAX(c.CreatedOn), 0) FROM TopicComment c WHERE c.TopicId = t.TopicId) AS LastCommentOn, "
            + "(SELECT COUNT(*) FROM TopicComment c WHERE c.TopicId = t.TopicId) AS CommentCount, "
            + "(SELECT COUNT(*) FROM TopicLike l WHERE l.TopicId = t.TopicId) AS LikeCount "
            + "FROM Topic t JOIN Users u ON u.UserId = t.UserId ";
        /// <summary>
        /// Joins Topic as t so that comment queries can apply the topic's visibility
        /// (t.IsPublished, t.UserId) to its comments.
        /// </summary>
        private const string CommentColumns = "SELECT c.CommentId, c.TopicId, c.UserId, u.FirstName, u.LastName, c.CommentType, c.CommentText, c.MediaURL, c.CreatedOn "
            + "FROM TopicComment c JOIN Users u ON u.UserId = c.UserId JOIN Topic t ON t.TopicId = c.TopicId ";
        private const string VisibleTopicOwner = "SELECT UserId FROM Topic WHERE TopicId = @p0 AND (IsPublished = 1 OR UserId = @p1)";
        private const string MyThreads = "WHERE (t.UserId = @p0 OR (t.IsPublished = 1 AND EXISTS (SELECT 1 FROM TopicComment c WHERE c.TopicId = t.TopicId AND c.UserId = @p0))) ";
        /// <summary>
        /// SQLite's two-argument max picks the later of creation and last comment. A topic created
        /// at 100 with a comment at 250 sorts at 250; one with no comment sorts at its CreatedOn.
        /// TopicId breaks ties so that pages do not shift between equal times.
        /// </summary>
        private const string LatestActivityFirst = "ORDER BY max(t.CreatedOn, LastCommentOn) DESC, t.TopicId DESC";

        public DiscussDAL()
        {
        }

        public CommonServiceResponse<AdvancedTopicViewModel> GetLastVisitTopicDetail(long ModuleId, long UserId)
        {
            // Single returns null when the topic is missing or hidden from the caller, and
            // DbHelper.Found turns that null into the refusal.
            return DbHelper.Found(DbHelper.Single<AdvancedTopicViewModel>(TopicColumns + "WHERE t.TopicId = @p0 AND (t.IsPublished = 1 OR t.UserId = @p1)", ModuleId, UserId),
                "Topic not found.");
        }

        /// <summary>The published topics, newest first; the Filter is not used.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> GetFindTopicList(CommonPagingFilterRequest<int> _Request, long UserId)
        {
            // Only published topics are listed, even the caller's own; UserId is not used.
            return DbHelper.Success(DbHelper.Page<AdvancedTopicViewModel>(TopicColumns + "WHERE t.IsPublished = 1 ORDER BY t.TopicId DESC", _Request.PageIndex));
        }

        /// <summary>The find list narrowed to topic Filter.ModuleId when one is given.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> GetSearchFindTopicList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            // With no Filter, or a ModuleId of 0, @p0 is 0 and the condition keeps every published
            // topic; otherwise at most one row comes back.
            return DbHelper.Success(DbHelper.Page<AdvancedTopicViewModel>(TopicColumns + "WHERE t.IsPublished = 1 AND (@p0 = 0 OR t.TopicId = @p0) ORDER BY t.TopicId DESC",
                _Request.PageIndex, _Request.Filter == null ? 0 : _Request.Filter.ModuleId));
        }

        /// <summary>Comments from Filter.CommentId (the newest one of page 1; 0 on page 1) back.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<TopicCommentViewModel>>> GetTopicCommentList(CommonPagingFilterRequest<TopicCommentsRequestViewModel> _Request, long UserId)
        {
            // The anchor keeps pages steady while comments arrive. With comments 1 to 60, page 1
            // with anchor 0 gives 60 down to 51. Page 2 with anchor 60 then gives 50 down to 41,
            // even if comment 61 was added meanwhile, because the offset counts only rows at or
            // below the anchor.
            return CommentPage(_Request, UserId, "(@p2 = 0 OR c.CommentId <= @p2)");
        }

        /// <summary>Comments from Filter.CommentId, the comment notified, back.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<TopicCommentViewModel>>> GetTopicCommentListForNotification(CommonPagingFilterRequest<TopicCommentsRequestViewModel> _Request, long UserId)
        {
            // Unlike the plain list, an anchor of 0 is not read as "no anchor" here, so the
            // notified comment's id must be given.
            return CommentPage(_Request, UserId, "c.CommentId <= @p2");
        }

        /// <summary>Comments newer than Filter.CommentId.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<TopicCommentViewModel>>> GetTopicLatestCommentList(CommonPagingFilterRequest<TopicCommentsRequestViewModel> _Request, long UserId)
        {
            // The result is still newest first and paged. With anchor 50 and comments up to 63,
            // page 1 holds 63 down to 54 and page 2 holds 53 down to 51.
            return CommentPage(_Request, UserId, "c.CommentId > @p2");
        }

        /// <summary>The topics of user Filter.ModuleId (the caller when none is given) that the caller may see.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> GetUserTopicList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            // @p0 is the listed user from TopicOwner and @p1 is the caller. The caller's own list
            // includes unpublished topics; anyone else's shows only published ones.
            return DbHelper.Success(DbHelper.Page<AdvancedTopicViewModel>(TopicColumns + "WHERE t.UserId = @p0 AND (t.IsPublished = 1 OR t.UserId = @p1) ORDER BY t.TopicId DESC",
                _Request.PageIndex, TopicOwner(_Request, UserId), UserId));
        }

        public CommonServiceResponse<long> CreateTopic(TopicViewModel _Request, long UserId, string IPAddress)
        {
            // The new topic's id comes back through RETURNING. IsPublished is not set here, so it
            // starts at the column's default.
            return DbHelper.Success(DbHelper.Scalar<long>("INSERT INTO Topic (UserId, Title, IPAddress, CreatedOn) VALUES (@p0, @p1, @p2, @p3) RETURNING TopicId",
                UserId, _Request.Title, IPAddress, DbHelper.Now()));
        }

        public CommonServiceResponse<bool> UpdateTopic(TopicViewModel _Request, long UserId)
        {
            // Zero rows gives the same refusal whether the topic is missing or belongs to another
            // user.
            return DbHelper.Changed(DbHelper.Execute("UPDATE Topic SET Title = @p2 WHERE TopicId = @p0 AND UserId = @p1", _Request.TopicId, UserId, _Request.Title), "Topic not found.");
        }

        /// <summary>Deletes the topic with its comments and likes.</summary>
        public CommonServiceResponse<bool> DeleteTopic(long ModuleId, long UserId)
        {
            // The topic row is deleted first, and its comments and likes only when that delete
            // succeeded. This means a caller who is not the author cannot remove another topic's
            // comments.
            int _Deleted = DbHelper.Execute("DELETE FROM Topic WHERE TopicId = @p0 AND UserId = @p1", ModuleId, UserId);
            if (_Deleted > 0)
            {
                // Both statements run in one command and match on TopicId alone, since ownership
                // was already checked by the topic delete.
                DbHelper.Execute("DELETE FROM TopicComment WHERE TopicId = @p0; DELETE FROM TopicLike WHERE TopicId = @p0", ModuleId);
            }
            return DbHelper.Changed(_Deleted, "Topic not found.");
        }

        public CommonServiceResponse<bool> MakeTopicPublishUnPublish(MakePublishUnPublishRequest _Request, long UserId)
        {
            // 1 - IsPublished flips 0 to 1 and 1 to 0, so each call toggles the state rather than
            // setting it.
            return DbHelper.Changed(DbHelper.Execute("UPDATE Topic SET IsPublished = 1 - IsPublished WHERE TopicId = @p0 AND UserId = @p1", _Request.ModuleId, UserId), "Topic not found.");
        }

        /// <summary>Stores the comment on topic _Request.TopicId; TopicUserId is the topic's author unless that is the commenter.</summary>
        public CommonServiceResponse<TopicCommentViewModel> CreateComment(TopicCommentViewModel _Request, long UserId, int UserTimeStamp, string IPAddress, out long TopicUserId)
        {
            // Assigned first because the out parameter needs a value on the refusal path too.
            TopicUserId = 0;
            // Commenting needs the same visibility as reading: the topic must be published or be
            // the caller's own.
            long _TopicOwner = DbHelper.Scalar<long>(VisibleTopicOwner, _Request.TopicId, UserId);
            if (_TopicOwner == 0)
            {
                return DbHelper.Refused<TopicCommentViewModel>("Topic not found.");
            }
            // UserTimeStamp is stored as the caller sends it, alongside the server's CreatedOn
            // from DbHelper.Now.
            long _CommentId = DbHelper.Scalar<long>("INSERT INTO TopicComment (TopicId, UserId, CommentType, CommentText, MediaURL, UserTimeStamp, IPAddress, CreatedOn) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7) RETURNING CommentId",
                _Request.TopicId, UserId, _Request.CommentType, _Request.CommentText, _Request.MediaURL, UserTimeStamp, IPAddress, DbHelper.Now());
            // This is 0 when the commenter wrote the topic and the author's id otherwise; for
            // example, author 7 and commenter 9 give 7.
            TopicUserId = _TopicOwner == UserId ? 0 : _TopicOwner;
            // The comment is read back through CommentColumns so the result carries the
            // commenter's names and the stored values.
            return DbHelper.Success(DbHelper.Single<TopicCommentViewModel>(CommentColumns + "WHERE c.CommentId = @p0", _CommentId));
        }

        public CommonServiceResponse<bool> DeleteComment(long ModuleId, long UserId)
        {
            // Only the comment's writer can delete it; the topic's author has no extra right here.
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM TopicComment WHERE CommentId = @p0 AND UserId = @p1", ModuleId, UserId), "Comment not found.");
        }

        /// <summary>The topics the caller wrote or commented on, latest activity first.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> GetMyThreadList(CommonPagingFilterRequest<int> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<AdvancedTopicViewModel>(TopicColumns + MyThreads + LatestActivityFirst, _Request.PageIndex, UserId));
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> GetSearchMyThreadList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            // @p1 is matched as a substring of the title with SQLite LIKE, so % and _ in it act as
            // wildcards. A null Filter makes the pattern null and the list empty.
            return DbHelper.Success(DbHelper.Page<AdvancedTopicViewModel>(TopicColumns + MyThreads + "AND t.Title LIKE '%' || @p1 || '%' " + LatestActivityFirst,
                _Request.PageIndex, UserId, _Request.Filter));
        }

        /// <summary>The published topics of user Filter.ModuleId (the caller when none is given).</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> GetUserTopicList_RedeemBeat(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            // Unlike GetUserTopicList, this leaves out the caller's own unpublished topics too.
            return DbHelper.Success(DbHelper.Page<AdvancedTopicViewModel>(TopicColumns + "WHERE t.UserId = @p0 AND t.IsPublished = 1 ORDER BY t.TopicId DESC",
                _Request.PageIndex, TopicOwner(_Request, UserId)));
        }

        /// <summary>Likes the topic, or unlikes it when the caller already likes it; Result_value is its like count.</summary>
        public CommonServiceResponse<long> MakeTopicLikeUnlike(ModuleIdRequestModel _Request, long UserId)
        {
            // The like is toggled only on a topic the caller may see.
            if (DbHelper.Scalar<long>(VisibleTopicOwner, _Request.ModuleId, UserId) == 0)
            {
                return DbHelper.Refused<long>("Topic not found.");
            }
            // Deleting first decides the toggle. A removed row means the caller had liked the
            // topic and now does not; no removed row means a like is added.
            if (DbHelper.Execute("DELETE FROM TopicLike WHERE TopicId = @p0 AND UserId = @p1", _Request.ModuleId, UserId) == 0)
            {
                DbHelper.Execute("INSERT INTO TopicLike (TopicId, UserId, CreatedOn) VALUES (@p0, @p1, @p2)", _Request.ModuleId, UserId, DbHelper.Now());
            }
            // The count is taken after the change, so it includes this call's like or unlike.
            return DbHelper.Success(DbHelper.Scalar<long>("SELECT COUNT(*) FROM TopicLike WHERE TopicId = @p0", _Request.ModuleId));
        }

        private static long TopicOwner(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            // A missing Filter or a ModuleId of 0 falls back to the caller, so the list shows the
            // caller's own topics.
            return _Request.Filter == null || _Request.Filter.ModuleId == 0 ? UserId : _Request.Filter.ModuleId;
        }

        private static CommonServiceResponse<CommonPagingResultContainer<List<TopicCommentViewModel>>> CommentPage(CommonPagingFilterRequest<TopicCommentsRequestViewModel> _Request, long UserId, string CommentCondition)
        {
            // Binds @p0 to the topic, @p1 to the caller and @p2 to the anchor CommentId used by
            // CommentCondition. Comments come back only while their topic is visible to the
            // caller.
            return DbHelper.Success(DbHelper.Page<TopicCommentViewModel>(CommentColumns + "WHERE c.TopicId = @p0 AND (t.IsPublished = 1 OR t.UserId = @p1) AND " + CommentCondition + " ORDER BY c.CommentId DESC",
                _Request.PageIndex, _Request.Filter.TopicId, UserId, _Request.Filter.CommentId));
        }
    }
}
