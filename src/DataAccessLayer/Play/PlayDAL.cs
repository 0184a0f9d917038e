using PrivoRo.Models.Common;
using PrivoRo.Models.Play;
using System.Collections.Generic;

namespace PrivoRo.DataAccessLayer.Play
{
    /// <summary>
    /// Performances and the users' interest in them. A performance is managed by its owner and, when it is a band's,
    /// by the band's members; others see it once it is published. "Coming" performances end today (UTC) or later.
    /// </summary>
    public class PlayDAL
    {
        private const string PerformanceColumns = "SELECT p.PlayId, p.UserId, p.ModuleType, p.ModuleId, p.Title, p.DateRangeStart, p.DateRangeEnd, p.StartTime, p.IsPublished, "
            + "(SELECT COUNT(*) FROM PerformanceInterest WHERE PlayId = p.PlayId) AS InterestCount, "
            + "(SELECT InterestType FROM PerformanceInterest WHERE PlayId = p.PlayId AND UserId = @p0) AS InterestType FROM Performance p ";
        private static readonly string ManagedByP0 = OfUser("@p0");
        private static readonly string VisibleToP0 = "(p.IsPublished = 1 OR " + ManagedByP0 + ")";

        public PlayDAL()
        {
        }

        public CommonServiceResponse<AdvancedPerformanceViewModel> GetLastVisitPerformance(long ModuleId, long UserId)
        {
            return DbHelper.Found(DbHelper.Single<AdvancedPerformanceViewModel>(PerformanceColumns + "WHERE p.PlayId = @p1 AND " + VisibleToP0, UserId, ModuleId),
                "Performance not found.");
        }

        /// <summary>The coming published performances whose title holds Filter.SearchText, soonest first.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> GetFindPerformanceList(CommonPagingFilterRequest<PlayRequestViewModel> _Request, long UserId)
        {
            return DbHelper.Success(FindPerformances(_Request.PageIndex, _Request.Filter.SearchText, UserId));
        }

        /// <summary>
        /// Stores (or changes) the caller's interest in a performance they see; Result_value is the interest id and
        /// OwnerUserId the performance's owner (left 0 when refused).
        /// </summary>
        public CommonServiceResponse<long> AddUserInterest(PerformanceInterestViewModel _Request, long UserId, ref long OwnerUserId)
        {
            long _OwnerId = DbHelper.Scalar<long>("SELECT p.UserId FROM Performance p WHERE p.PlayId = @p1 AND " + VisibleToP0, UserId, _Request.PlayId);
            if (_OwnerId == 0)
            {
                return DbHelper.Refused<long>("Performance not found.");
            }
            long _InterestId = DbHelper.Scalar<long>("INSERT INTO PerformanceInterest (PlayId, UserId, InterestType, CreatedOn) VALUES (@p0, @p1, @p2, @p3) "
                + "ON CONFLICT (PlayId, UserId) DO UPDATE SET InterestType = excluded.InterestType RETURNING InterestId",
                _Request.PlayId, UserId, _Request.InterestType, DbHelper.Now());
            OwnerUserId = _OwnerId;
            return DbHelper.Success(_InterestId);
        }

        public CommonServiceResponse<bool> RemoveUserInterest(PerformanceInterestViewModel _Request, long UserId)
        {
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM PerformanceInterest WHERE PlayId = @p0 AND UserId = @p1 AND InterestType = @p2", _Request.PlayId, UserId, _Request.InterestType),
                "Interest not found.");
        }

        /// <summary>The coming published performances of artist ArtistId, soonest first, all in one page.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> GetLineUpList(PlayRequestViewModel _Request, long UserId)
        {
            return DbHelper.Success(OnePage(DbHelper.Query<AdvancedPerformanceViewModel>(PerformanceColumns + "WHERE p.IsPublished = 1 AND p.DateRangeEnd >= @p1 AND " + OfUser("@p2")
                + " ORDER BY p.DateRangeStart, p.PlayId", UserId, Today(), _Request.ArtistId)));
        }

        /// <summary>The find list (Filter.SearchText when there is a Filter) with the coming performances the caller is interested in.</summary>
        public CommonServiceResponse<ListPerformanceDetailViewModel> GetListPerformanceDetail(CommonPagingFilterRequest<PlayRequestViewModel> _Request, long UserId)
        {
            return DbHelper.Success(new ListPerformanceDetailViewModel()
            {
                PerformanceList = FindPerformances(_Request.PageIndex, _Request.Filter == null ? null : _Request.Filter.SearchText, UserId),
                InterestedList = DbHelper.Query<AdvancedPerformanceViewModel>(PerformanceColumns + "JOIN PerformanceInterest i ON i.PlayId = p.PlayId "
                    + "WHERE i.UserId = @p0 AND p.DateRangeEnd >= @p1 AND " + VisibleToP0 + " ORDER BY p.DateRangeStart, p.PlayId", UserId, Today())
            });
        }

        /// <summary>The performances of artist Filter.ArtistId (the caller's without a Filter or ArtistId) that the caller sees, latest first.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> GetUserPerformanceList(CommonPagingFilterRequest<PlayRequestViewModel> _Request, long UserId)
        {
            long _ArtistId = _Request.Filter == null || _Request.Filter.ArtistId == 0 ? UserId : _Request.Filter.ArtistId;
            return DbHelper.Success(DbHelper.Page<AdvancedPerformanceViewModel>(PerformanceColumns + "WHERE " + OfUser("@p1") + " AND " + VisibleToP0
                + " ORDER BY p.DateRangeStart DESC, p.PlayId DESC", _Request.PageIndex, UserId, _ArtistId));
        }

        /// <summary>Creates the performance unpublished, owned by the caller, who must be a member of its band; Result_value is the PlayId.</summary>
        public CommonServiceResponse<long> AddPerformance(PerformanceViewModel _Request, long UserId)
        {
            if (_Request.ModuleType == (int)ModuleTypes.Band && !IsBandMember(_Request.ModuleId ?? 0, UserId))
            {
                return DbHelper.Refused<long>("You are not a member of this band.");
            }
            return DbHelper.Success(DbHelper.Scalar<long>("INSERT INTO Performance (UserId, ModuleType, ModuleId, Title, DateRangeStart, DateRangeEnd, StartTime, CreatedOn) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7) RETURNING PlayId",
                UserId, _Request.ModuleType, _Request.ModuleId ?? 0, _Request.Title, _Request.DateRangeStart, _Request.DateRangeEnd, _Request.StartTime, DbHelper.Now()));
        }

        /// <summary>The owner stays; a band's performance may go to another band of the caller's.</summary>
        public CommonServiceResponse<bool> UpdatePerformance(PerformanceViewModel _Request, long UserId)
        {
            if (_Request.ModuleType == (int)ModuleTypes.Band && !IsBandMember(_Request.ModuleId ?? 0, UserId))
            {
                return DbHelper.Refused<bool>("You are not a member of this band.");
            }
            return DbHelper.Changed(DbHelper.Execute("UPDATE Performance AS p SET ModuleType = @p2, ModuleId = @p3, Title = @p4, DateRangeStart = @p5, DateRangeEnd = @p6, StartTime = @p7 "
                + "WHERE p.PlayId = @p1 AND " + ManagedByP0,
                UserId, _Request.PlayId, _Request.ModuleType, _Request.ModuleId ?? 0, _Request.Title, _Request.DateRangeStart, _Request.DateRangeEnd, _Request.StartTime),
                "Performance not found.");
        }

        /// <summary>The performance goes with its interests (trigger PerformanceDeleted).</summary>
        public CommonServiceResponse<bool> DeletePerformance(ModuleIdRequestModel _Request, long UserId)
        {
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM Performance AS p WHERE p.PlayId = @p1 AND " + ManagedByP0, UserId, _Request.ModuleId), "Performance not found.");
        }

        public CommonServiceResponse<bool> MakePerformancePublishUnPublish(MakePublishUnPublishRequest _Request, long UserId)
        {
            return DbHelper.Changed(DbHelper.Execute("UPDATE Performance AS p SET IsPublished = 1 - IsPublished WHERE p.PlayId = @p1 AND " + ManagedByP0, UserId, _Request.ModuleId),
                "Performance not found.");
        }

        /// <summary>The performances the caller manages, latest first, all in one page.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> GetMyPerformanceList(PlayRequestViewModel _Request, long UserId)
        {
            return GetSerachMyPerformanceList(new PlayRequestViewModel() { SearchText = string.Empty }, UserId);
        }

        /// <summary>The performances the caller manages whose title holds SearchText, latest first, all in one page.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> GetSerachMyPerformanceList(PlayRequestViewModel _Request, long UserId)
        {
            return DbHelper.Success(OnePage(DbHelper.Query<AdvancedPerformanceViewModel>(PerformanceColumns + "WHERE " + ManagedByP0 + " AND p.Title LIKE @p1 "
                + "ORDER BY p.DateRangeStart DESC, p.PlayId DESC", UserId, "%" + _Request.SearchText + "%")));
        }

        /// <summary>The published performances of artist Filter.ArtistId, newest first.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> GetUserPerformanceList_RedeemBeat(CommonPagingFilterRequest<PlayRequestViewModel> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<AdvancedPerformanceViewModel>(PerformanceColumns + "WHERE p.IsPublished = 1 AND " + OfUser("@p1") + " ORDER BY p.PlayId DESC",
                _Request.PageIndex, UserId, _Request.Filter.ArtistId));
        }

        public CommonServiceResponse<AdvancedPerformanceViewModel> GetPerformanceDetailForNotification(long ModuleId, long UserId)
        {
            return GetLastVisitPerformance(ModuleId, UserId);
        }

        private static CommonPagingResultContainer<List<AdvancedPerformanceViewModel>> FindPerformances(int PageIndex, string SearchText, long UserId)
        {
            return DbHelper.Page<AdvancedPerformanceViewModel>(PerformanceColumns + "WHERE p.IsPublished = 1 AND p.DateRangeEnd >= @p1 AND p.Title LIKE @p2 ORDER BY p.DateRangeStart, p.PlayId",
                PageIndex, UserId, Today(), "%" + SearchText + "%");
        }

        /// <summary>The condition that the performance is the user's own or of a band the user is a member of; User names a parameter.</summary>
        private static string OfUser(string User)
        {
            return "(p.UserId = " + User + " OR (p.ModuleType = " + (int)ModuleTypes.Band + " AND p.ModuleId IN (SELECT BandId FROM BandMember WHERE UserId = " + User + ")))";
        }

        private static bool IsBandMember(long BandId, long UserId)
        {
            return DbHelper.Scalar<long>("SELECT COUNT(*) FROM BandMember WHERE BandId = @p0 AND UserId = @p1", BandId, UserId) > 0;
        }

        private static CommonPagingResultContainer<List<AdvancedPerformanceViewModel>> OnePage(List<AdvancedPerformanceViewModel> Rows)
        {
            return new CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>() { SearchResult = Rows, PageIndex = 1, LatestCount = Rows.Count };
        }

        /// <summary>The start of the current UTC day, in Unix seconds.</summary>
        private static long Today()
        {
            return DbHelper.Now() / 86400 * 86400;
        }
    }
}
