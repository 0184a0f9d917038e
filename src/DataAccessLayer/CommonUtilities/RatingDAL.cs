using PrivoRo.Models.Common;
using PrivoRo.Models.Rating;
using System.Collections.Generic;

namespace PrivoRo.DataAccessLayer.CommonUtilities
{
    /// <summary>
    /// Ratings of module rows (table Rating): one a user and row, changed and deleted only by the user who gave it.
    /// </summary>
    public class RatingDAL
    {
        private const string RatingResultColumns = "SELECT r.RatingId, (SELECT AVG(Rating) FROM Rating WHERE Module = r.Module AND ModuleId = r.ModuleId) AS AverageRating, "
            + "(SELECT COUNT(*) FROM Rating WHERE Module = r.Module AND ModuleId = r.ModuleId) AS RatingCount FROM Rating r WHERE r.RatingId = @p0";

        public RatingDAL()
        {
        }

        /// <summary>Refused when the caller rated the row already; Result_value carries the row's new average.</summary>
        public CommonServiceResponse<RatingResultViewModel> AddModuleRating(RatingViewModel _Request, long UserId, string IPAddress)
        {
            long _RatingId = DbHelper.Scalar<long>("INSERT INTO Rating (UserId, Module, ModuleId, OwnerId, Rating, IPAddress, CreatedOn) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6) "
                + "ON CONFLICT (UserId, Module, ModuleId) DO NOTHING RETURNING RatingId",
                UserId, _Request.Module, _Request.ModuleId, _Request.OwnerId, _Request.Rating, IPAddress, DbHelper.Now());
            if (_RatingId == 0)
            {
                return DbHelper.Refused<RatingResultViewModel>("You have rated it already.");
            }
            return DbHelper.Success(DbHelper.Single<RatingResultViewModel>(RatingResultColumns, _RatingId));
        }

        /// <summary>Sets the value of the caller's rating RatingId; Result_value carries the row's new average.</summary>
        public CommonServiceResponse<RatingResultViewModel> UpdateModuleRating(RatingViewModel _Request, long UserId)
        {
            if (DbHelper.Execute("UPDATE Rating SET Rating = @p2 WHERE RatingId = @p0 AND UserId = @p1", _Request.RatingId, UserId, _Request.Rating) == 0)
            {
                return DbHelper.Refused<RatingResultViewModel>("Rating not found.");
            }
            return DbHelper.Success(DbHelper.Single<RatingResultViewModel>(RatingResultColumns, _Request.RatingId));
        }

        public CommonServiceResponse<bool> DeleteModuleRating(RatingViewModel _Request, long UserId)
        {
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM Rating WHERE RatingId = @p0 AND UserId = @p1", _Request.RatingId, UserId), "Rating not found.");
        }

        /// <summary>The ratings of the row Filter.ModuleId of module Filter.Module, latest first.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedRatingViewModel>>> GetModuleRatingList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<AdvancedRatingViewModel>("SELECT r.RatingId, r.Rating, r.Module, r.ModuleId, r.OwnerId, r.UserId, u.FirstName, u.LastName, r.CreatedOn "
                + "FROM Rating r JOIN Users u ON u.UserId = r.UserId WHERE r.Module = @p0 AND r.ModuleId = @p1 ORDER BY r.RatingId DESC",
                _Request.PageIndex, _Request.Filter.Module, _Request.Filter.ModuleId));
        }
    }
}
