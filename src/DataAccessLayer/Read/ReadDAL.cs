/*
 * Stores and reads articles and each user's favourite articles through DbHelper, which binds the
 * arguments after the SQL in order to @p0, @p1 and so on (after the page index in paged queries).
 * Reader queries filter on IsPublished = 1. The manage, update, delete and publish-toggle methods
 * instead match the row's UserId to the caller, so a foreign or missing id changes nothing and
 * gives the not-found message. Favourites are joined back to Article, so an article that is later
 * unpublished drops out of the favourite lists while its favourite row stays.
 */
using PrivoRo.Models.Common;
using PrivoRo.Models.Read;
using System.Collections.Generic;

namespace PrivoRo.DataAccessLayer.Read
{
    /// <summary>
    /// Articles and the users' favourite articles. Readers see published articles only; a new article is published
    /// at once, and its author sees and manages it either way.
    /// </summary>
    public class ReadDAL
    {
        /// <summary>
        /// The SQL stops before any WHERE so that each caller appends its own condition and ORDER
        /// BY; ordering by ArticleId DESC puts the highest ids first.
        /// </summary>
        private const string ArticleColumns = "SELECT ArticleId, UserId, ArticleTitle, Description, IsPublished, CreatedOn FROM Article ";
        private const string FavoriteArticleColumns = "SELECT a.ArticleId, a.UserId, a.ArticleTitle, a.Description, a.IsPublished, a.CreatedOn "
            + "FROM FavoriteArticle f JOIN Article a ON a.ArticleId = f.ArticleId WHERE f.UserId = @p0 AND a.IsPublished = 1 ";

        public ReadDAL()
        {
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> GetArticleList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<ReadDetailViewModel>(ArticleColumns + "WHERE IsPublished = 1 ORDER BY ArticleId DESC", _Request.PageIndex));
        }

        /// <summary>A published article, or one of the caller's own.</summary>
        public CommonServiceResponse<ReadDetailViewModel> GetArticleDetail(long ModuleId, long UserId)
        {
            // The author passes the UserId test even for an unpublished article, while anyone else
            // gets only published ones; to a reader, a hidden article looks the same as a missing
            // one.
            return DbHelper.Found(DbHelper.Single<ReadDetailViewModel>(ArticleColumns + "WHERE ArticleId = @p0 AND (IsPublished = 1 OR UserId = @p1)", ModuleId, UserId),
                "Article not found.");
        }

        /// <summary>Published articles whose title or text contains the Filter.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> GetArticleListBySearch(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            // The filter is wrapped in % on the SQL side, so the filter "jazz" matches the title
            // "Modern Jazz Notes"; any % or _ inside the filter also act as LIKE wildcards, and
            // the single @p0 serves both columns.
            return DbHelper.Success(DbHelper.Page<ReadDetailViewModel>(ArticleColumns
                + "WHERE IsPublished = 1 AND (ArticleTitle LIKE '%' || @p0 || '%' OR Description LIKE '%' || @p0 || '%') ORDER BY ArticleId DESC",
                _Request.PageIndex, _Request.Filter));
        }

        public CommonServiceResponse<ReadDetailViewModel> GetLastVisitArticleDetail(long ModuleId, long UserId)
        {
            // Uses the same visibility rule as GetArticleDetail: published, or written by the
            // caller.
            return GetArticleDetail(ModuleId, UserId);
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> GetUserArticleList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            // Only the author matches, so this lists the caller's articles whether they are
            // published or not.
            return DbHelper.Success(DbHelper.Page<ReadDetailViewModel>(ArticleColumns + "WHERE UserId = @p0 ORDER BY ArticleId DESC", _Request.PageIndex, UserId));
        }

        /// <summary>Result_value.ModuleId is the new ArticleId.</summary>
        public CommonServiceResponse<ModuleIdRequestModel> AddNewArticle(ReadDetailViewModel _Request, long UserId, string IPAddress)
        {
            // IPAddress is stored with the row; IsPublished is not in the column list, so the new
            // row gets the table's default for it.
            long _ArticleId = DbHelper.Scalar<long>("INSERT INTO Article (UserId, ArticleTitle, Description, IPAddress, CreatedOn) VALUES (@p0, @p1, @p2, @p3, @p4) RETURNING ArticleId",
                UserId, _Request.ArticleTitle, _Request.Description, IPAddress, DbHelper.Now());
            // Only the new id and its module come back, not the stored article.
            return DbHelper.Success(new ModuleIdRequestModel() { ModuleId = _ArticleId, Module = CMModules.Read });
        }

        public CommonServiceResponse<ReadDetailViewModel> GetManageArticleDetail(long ModuleId, long UserId)
        {
            // Unlike GetArticleDetail, this needs authorship even for a published article, so a
            // reader cannot open another user's article for editing.
            return DbHelper.Found(DbHelper.Single<ReadDetailViewModel>(ArticleColumns + "WHERE ArticleId = @p0 AND UserId = @p1", ModuleId, UserId), "Article not found.");
        }

        public CommonServiceResponse<bool> UpdateArticleDetail(ReadDetailViewModel _Request, long UserId)
        {
            // Matching both ArticleId and UserId leaves other users' articles untouched; when no
            // row changes, the response carries the not-found message.
            return DbHelper.Changed(DbHelper.Execute("UPDATE Article SET ArticleTitle = @p2, Description = @p3 WHERE ArticleId = @p0 AND UserId = @p1",
                _Request.ArticleId, UserId, _Request.ArticleTitle, _Request.Description), "Article not found.");
        }

        public CommonServiceResponse<bool> DeleteArticle(long ModuleId, long UserId)
        {
            // Deleting someone else's article or a missing id removes no row and gives the
            // not-found message.
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM Article WHERE ArticleId = @p0 AND UserId = @p1", ModuleId, UserId), "Article not found.");
        }

        public CommonServiceResponse<bool> MakeArticlePublishUnPublish(MakePublishUnPublishRequest _Request, long UserId)
        {
            // 1 - IsPublished flips the flag, 1 to 0 and 0 to 1, so a second call undoes the
            // first.
            return DbHelper.Changed(DbHelper.Execute("UPDATE Article SET IsPublished = 1 - IsPublished WHERE ArticleId = @p0 AND UserId = @p1", _Request.ModuleId, UserId),
                "Article not found.");
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> GetUserFavoriteArticleList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            // Highest FavoriteId first; UserId fills @p0 as FavoriteArticleColumns expects.
            return DbHelper.Success(DbHelper.Page<ReadDetailViewModel>(FavoriteArticleColumns + "ORDER BY f.FavoriteId DESC", _Request.PageIndex, UserId));
        }

        /// <summary>The caller's favourite articles whose title or text contains the Filter.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> GetSearchFavoriteArticleList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            // The search text is bound as @p1 because @p0 is already the caller inside
            // FavoriteArticleColumns.
            return DbHelper.Success(DbHelper.Page<ReadDetailViewModel>(FavoriteArticleColumns
                + "AND (a.ArticleTitle LIKE '%' || @p1 || '%' OR a.Description LIKE '%' || @p1 || '%') ORDER BY f.FavoriteId DESC",
                _Request.PageIndex, UserId, _Request.Filter));
        }

        /// <summary>Adds a published article to the caller's favourites; Result_value is the favourite's id, the same one when added again.</summary>
        public CommonServiceResponse<long> AddArticleInFavoriteList(long ModuleId, long UserId, string IPAddress)
        {
            // The row to insert comes from a SELECT on Article, so an unknown or unpublished
            // article inserts nothing and returns no id. When the article is already a favourite,
            // the conflict on (UserId, ArticleId) only refreshes IPAddress, and RETURNING gives
            // the existing FavoriteId.
            long _FavoriteId = DbHelper.Scalar<long>("INSERT INTO FavoriteArticle (UserId, ArticleId, IPAddress, CreatedOn) "
                + "SELECT @p1, ArticleId, @p2, @p3 FROM Article WHERE ArticleId = @p0 AND IsPublished = 1 "
                + "ON CONFLICT (UserId, ArticleId) DO UPDATE SET IPAddress = excluded.IPAddress RETURNING FavoriteId",
                ModuleId, UserId, IPAddress, DbHelper.Now());
            // A non-positive id means the SELECT found no published article with that id.
            return _FavoriteId > 0 ? DbHelper.Success(_FavoriteId) : DbHelper.Refused<long>("Article not found.");
        }

        public CommonServiceResponse<bool> RemoveArticleFromFavoriteList(long ModuleId, long UserId, string IPAddress)
        {
            // Removing an article that is not among the caller's favourites deletes no row and
            // gives the message below.
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM FavoriteArticle WHERE ArticleId = @p0 AND UserId = @p1", ModuleId, UserId),
                "Article is not in the favorite list.");
        }

        /// <summary>The published articles of UserId, which may be another user than the caller.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> GetUserArticleList_RedeemBeat(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            // Unpublished articles stay hidden even when UserId is the caller.
            return DbHelper.Success(DbHelper.Page<ReadDetailViewModel>(ArticleColumns + "WHERE UserId = @p0 AND IsPublished = 1 ORDER BY ArticleId DESC", _Request.PageIndex, UserId));
        }
    }
}
