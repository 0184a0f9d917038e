/*
 * Turns each request into one or two SQL statements built from the column constants below and runs
 * them through DbHelper, whose arguments bind as @p0, @p1 and so on in the order given. Owner-only
 * writes put both the id and UserId in the WHERE, so another user's band matches zero rows and
 * DbHelper.Changed or Refused answers with the refusal text. Lists go through DbHelper.Page with
 * the request's PageIndex, and searches wrap the text in % for a contains match. The member row
 * written on creation drives the member lists and the rule for leaving a band.
 */
using PrivoRo.DataAccessLayer.Patronage;
using PrivoRo.Models.Band;
using PrivoRo.Models.Common;
using PrivoRo.Models.Media;
using System.Collections.Generic;
using System.Linq;

namespace PrivoRo.DataAccessLayer.Band
{
    /// <summary>
    /// Bands (owner UserId), their members (the owner is one from the creation on), the users' favourite bands and
    /// the band categories. A band's images are the Media rows of module Band whose ModuleId is the BandId.
    /// </summary>
    public class BandDAL
    {
        private const string SubCategoryColumns = "SELECT SubCategoryId, CategoryId, SubCategoryName FROM BandSubCategory ";
        /// <summary>
        /// Every detail and basic query aliases Band as b, so the WHERE, JOIN and ORDER BY text
        /// appended after it must use b.
        /// </summary>
        private const string BandDetailColumns = "SELECT b.BandId, b.UserId, b.CategoryId, b.SubCategoryId, b.BandTitle, b.Description, b.IsPublished FROM Band b ";
        private const string MediaColumns = "SELECT m.MediaId, m.Module, m.ModuleId, m.TypeOfMedia, m.MediaURL, m.MediaURL_S, m.MediaURL_T FROM Media m ";
        /// <summary>
        /// The subquery gives the thumbnail of the band's lowest-MediaId image, or NULL for a band
        /// with no image. It is static readonly rather than const because joining an int into a
        /// string is not a constant expression in C#.
        /// </summary>
        private static readonly string BandBasicColumns = "SELECT b.BandId, b.UserId, b.CategoryId, b.BandTitle, (SELECT MediaURL_T FROM Media WHERE Module = "
            + (int)CMModules.Band + " AND ModuleId = b.BandId ORDER BY MediaId LIMIT 1) AS MediaURL_T FROM Band b ";

        /// <summary>The deletes of what goes with deleted band @p0: its members, the favourites that name it and its artist profile with the profile's rows.</summary>
        internal static readonly string BandRows = "DELETE FROM BandMember WHERE BandId = @p0; DELETE FROM BandFavorite WHERE BandId = @p0; "
            + PatronageDAL.ProfileRows("SELECT ArtistProfileId FROM ArtistProfile WHERE BandId = @p0") + "; DELETE FROM ArtistProfile WHERE BandId = @p0";

        public BandDAL()
        {
        }

        /// <summary>
        /// Reads all categories and all subcategories in two queries and groups them in memory. A
        /// category without subcategories gets an empty list, and a subcategory whose CategoryId
        /// matches no category is left out.
        /// </summary>
        public CommonServiceResponse<List<BandCategoryViewModel>> GetBandCategorySubCategoryList()
        {
            List<BandCategoryViewModel> _Categories = DbHelper.Query<BandCategoryViewModel>("SELECT CategoryId, CategoryName FROM BandCategory ORDER BY CategoryName");
            List<BandSubCategoryViewModel> _SubCategories = DbHelper.Query<BandSubCategoryViewModel>(SubCategoryColumns + "ORDER BY SubCategoryName");
            foreach (BandCategoryViewModel _Category in _Categories)
            {
                _Category.SubCategoryList = _SubCategories.Where(s => s.CategoryId == _Category.CategoryId).ToList();
            }
            return DbHelper.Success(_Categories);
        }

        public CommonServiceResponse<List<BandSubCategoryViewModel>> GetBandAllSubCategoryOfCategoryList(FilterSubCategoryList _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Query<BandSubCategoryViewModel>(SubCategoryColumns + "WHERE CategoryId = @p0 ORDER BY SubCategoryName", _Request.CategoryId));
        }

        public CommonServiceResponse<List<BandSubCategoryViewModel>> SearchBandSubCategoryList(FilterSubCategoryList _Request, long UserId)
        {
            // A null SearchData still gives "%%", which matches every subcategory of the category.
            return DbHelper.Success(DbHelper.Query<BandSubCategoryViewModel>(SubCategoryColumns + "WHERE CategoryId = @p0 AND SubCategoryName LIKE @p1 ORDER BY SubCategoryName",
                _Request.CategoryId, "%" + _Request.SearchData + "%"));
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>> GetUserFavoriteBandList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            // Sorted by the favourite row rather than the band, highest FavoriteId first.
            return DbHelper.Success(DbHelper.Page<BandBasicDetailViewModel>(BandBasicColumns + "JOIN BandFavorite f ON f.BandId = b.BandId WHERE f.UserId = @p0 ORDER BY f.FavoriteId DESC",
                _Request.PageIndex, UserId));
        }

        /// <summary>The user's favourite bands whose title holds Filter.SearchString.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>> SearchFavoriteBandList(CommonPagingFilterRequest<BandFilterRequest> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<BandBasicDetailViewModel>(BandBasicColumns
                + "JOIN BandFavorite f ON f.BandId = b.BandId WHERE f.UserId = @p0 AND b.BandTitle LIKE @p1 ORDER BY f.FavoriteId DESC",
                _Request.PageIndex, UserId, "%" + _Request.Filter.SearchString + "%"));
        }

        /// <summary>Result_value is the favourite's id, the same one when the band is a favourite already.</summary>
        public CommonServiceResponse<long> AddBandToFavoriteList(ModuleIdRequestModel _Request, long UserId, string IPAddress)
        {
            // The INSERT selects from Band, so a missing band inserts nothing and returns no
            // FavoriteId. A second add by the same user hits the (BandId, UserId) conflict,
            // refreshes only IPAddress and still returns the existing FavoriteId, so CreatedOn
            // keeps the first add's time.
            long _FavoriteId = DbHelper.Scalar<long>("INSERT INTO BandFavorite (BandId, UserId, IPAddress, CreatedOn) SELECT BandId, @p1, @p2, @p3 FROM Band WHERE BandId = @p0 "
                + "ON CONFLICT (BandId, UserId) DO UPDATE SET IPAddress = excluded.IPAddress RETURNING FavoriteId", _Request.ModuleId, UserId, IPAddress, DbHelper.Now());
            // The code reads an id of 0 as no band found.
            return _FavoriteId > 0 ? DbHelper.Success(_FavoriteId) : DbHelper.Refused<long>("Band not found.");
        }

        public CommonServiceResponse<bool> RemoveBandFromFavoriteList(ModuleIdRequestModel _Request, long UserId)
        {
            // Zero deleted rows, including a band that was never a favourite, give the refusal
            // text.
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM BandFavorite WHERE BandId = @p0 AND UserId = @p1", _Request.ModuleId, UserId), "Band is not in the favorite list.");
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<BandDetailViewModel>>> GetUserBandList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<BandDetailViewModel>(BandDetailColumns + "WHERE b.UserId = @p0 ORDER BY b.BandId DESC", _Request.PageIndex, UserId));
        }

        /// <summary>Creates the band unpublished, with its owner as its first member; Result_value is the BandId.</summary>
        public CommonServiceResponse<long> AddBandDetail(BandDetailViewModel _Request, long UserId, string IPAddress)
        {
            // IsPublished is not set here, so the band starts with the column's default. The
            // returned BandId keys the member row that follows.
            long _BandId = DbHelper.Scalar<long>("INSERT INTO Band (UserId, CategoryId, SubCategoryId, BandTitle, Description, IPAddress, CreatedOn) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6) RETURNING BandId",
                UserId, _Request.CategoryId, _Request.SubCategoryId, _Request.BandTitle, _Request.Description, IPAddress, DbHelper.Now());
            // This owner row is why GetUserBandList_RedeemBeat lists the user's own bands, why
            // GetUserBandMemberList must exclude them and why RemoveFromBandMemberList guards it.
            DbHelper.Execute("INSERT INTO BandMember (BandId, UserId, CreatedOn) VALUES (@p0, @p1, @p2)", _BandId, UserId, DbHelper.Now());
            return DbHelper.Success(_BandId);
        }

        public CommonServiceResponse<bool> UpdateBandDetail(BandDetailViewModel _Request, long UserId)
        {
            // The first two arguments bind @p0 BandId and @p1 UserId for the WHERE, and the rest
            // fill @p2 to @p5. A band owned by someone else therefore changes nothing and answers
            // "Band not found."
            return DbHelper.Changed(DbHelper.Execute("UPDATE Band SET CategoryId = @p2, SubCategoryId = @p3, BandTitle = @p4, Description = @p5 WHERE BandId = @p0 AND UserId = @p1",
                _Request.BandId, UserId, _Request.CategoryId, _Request.SubCategoryId, _Request.BandTitle, _Request.Description), "Band not found.");
        }

        /// <summary>Deletes the band with its members, the favourites that name it and its artist profile.</summary>
        public CommonServiceResponse<bool> DeleteBandDetail(ModuleIdRequestModel _Request, long UserId)
        {
            // The owner-checked delete of the Band row comes first, so BandRows runs only for a
            // band the caller owned. If BandRows ran first, it would strip the members, favourites
            // and profile rows of any band id passed in.
            if (DbHelper.Execute("DELETE FROM Band WHERE BandId = @p0 AND UserId = @p1", _Request.ModuleId, UserId) == 0)
            {
                return DbHelper.Refused<bool>("Band not found.");
            }
            // BandRows uses only @p0, so the one id binds every statement in it.
            DbHelper.Execute(BandRows, _Request.ModuleId);
            return DbHelper.Success(true);
        }

        public CommonServiceResponse<bool> MakeBandPublishUnPublish(MakePublishUnPublishRequest _Request, long UserId)
        {
            // 1 - IsPublished flips 0 to 1 and 1 to 0 in one statement, without reading the row
            // first.
            return DbHelper.Changed(DbHelper.Execute("UPDATE Band SET IsPublished = 1 - IsPublished WHERE BandId = @p0 AND UserId = @p1", _Request.ModuleId, UserId), "Band not found.");
        }

        /// <summary>Images of band Filter.ModuleId when the user owns it; an empty page otherwise.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<MediaViewModel>>> GetUserBandImagesList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            // The join on Band with b.UserId = @p2 is what limits the images to the caller's own
            // band. The media module is bound as @p0 rather than written into the text.
            return DbHelper.Success(DbHelper.Page<MediaViewModel>(MediaColumns + "JOIN Band b ON b.BandId = m.ModuleId WHERE m.Module = @p0 AND m.ModuleId = @p1 AND b.UserId = @p2 ORDER BY m.MediaId",
                _Request.PageIndex, CMModules.Band, _Request.Filter.ModuleId, UserId));
        }

        /// <summary>The bands the user is a member of and does not own.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<BandDetailViewModel>>> GetUserBandMemberList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            // @p0 is used twice: the caller must have a member row and must not be the band's
            // UserId, which drops the owner row written by AddBandDetail.
            return DbHelper.Success(DbHelper.Page<BandDetailViewModel>(BandDetailColumns + "JOIN BandMember bm ON bm.BandId = b.BandId WHERE bm.UserId = @p0 AND b.UserId <> @p0 ORDER BY b.BandId DESC",
                _Request.PageIndex, UserId));
        }

        /// <summary>The user leaves band ModuleId; the owner stays a member of their own band.</summary>
        public CommonServiceResponse<bool> RemoveFromBandMemberList(ModuleIdRequestModel _Request, long UserId)
        {
            // NOT EXISTS fails when the caller owns the band, so the owner deletes zero rows and
            // gets the same "not a member" refusal as a stranger.
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM BandMember WHERE BandId = @p0 AND UserId = @p1 AND NOT EXISTS (SELECT 1 FROM Band WHERE BandId = @p0 AND UserId = @p1)",
                _Request.ModuleId, UserId), "You are not a member of this band.");
        }

        /// <summary>The published bands, newest first.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>> GetBandThumbnailViewList(CommonPagingFilterRequest<BandFilterRequest> _Request, long UserId)
        {
            // Takes no user argument, so every caller sees the same pages.
            return DbHelper.Success(DbHelper.Page<BandBasicDetailViewModel>(BandBasicColumns + "WHERE b.IsPublished = 1 ORDER BY b.BandId DESC", _Request.PageIndex));
        }

        /// <summary>The published bands whose title holds Filter.SearchString.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>> SearchBandThumbnailViewList(CommonPagingFilterRequest<BandFilterRequest> _Request, long UserId)
        {
            // As in the other searches, a null SearchString becomes "%%" and matches every
            // published band.
            return DbHelper.Success(DbHelper.Page<BandBasicDetailViewModel>(BandBasicColumns + "WHERE b.IsPublished = 1 AND b.BandTitle LIKE @p0 ORDER BY b.BandId DESC",
                _Request.PageIndex, "%" + _Request.Filter.SearchString + "%"));
        }

        public CommonServiceResponse<BandDetailViewModel> GetBandDetail(ModuleIdRequestModel _Request, long UserId)
        {
            // Reads the band by id alone. Found answers "Band not found." when Single returns no
            // row.
            return DbHelper.Found(DbHelper.Single<BandDetailViewModel>(BandDetailColumns + "WHERE b.BandId = @p0", _Request.ModuleId), "Band not found.");
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<MediaViewModel>>> GetBandImagesList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            // The same media query as the owner's list, but without the join on Band, so any
            // band's images are paged.
            return DbHelper.Success(DbHelper.Page<MediaViewModel>(MediaColumns + "WHERE m.Module = @p0 AND m.ModuleId = @p1 ORDER BY m.MediaId",
                _Request.PageIndex, CMModules.Band, _Request.Filter.ModuleId));
        }

        public CommonServiceResponse<BandDetailViewModel> GetLastVisitBandDetail(ModuleIdRequestModel _Request, long UserId)
        {
            // Returns exactly GetBandDetail's result; nothing about the visit is stored.
            return GetBandDetail(_Request, UserId);
        }

        /// <summary>The bands UserId is a member of (own bands included).</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>> GetUserBandList_RedeemBeat(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            // Unlike GetUserBandMemberList, this keeps owned bands, because their owner member
            // rows match.
            return DbHelper.Success(DbHelper.Page<BandBasicDetailViewModel>(BandBasicColumns + "JOIN BandMember bm ON bm.BandId = b.BandId WHERE bm.UserId = @p0 ORDER BY b.BandId DESC",
                _Request.PageIndex, UserId));
        }
    }
}
