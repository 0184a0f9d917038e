using PrivoRo.Models.Common;
using PrivoRo.Models.Discuss;
using PrivoRo.Models.Media;
using PrivoRo.Models.Patronage;
using System;
using System.Collections.Generic;

namespace PrivoRo.DataAccessLayer.Patronage
{
    /// <summary>
    /// Artist profiles of bands (one a band, owned by the band's owner), their follows, the caller's visits, message
    /// windows, donation plans, the patrons' subscriptions and the requests to join a band. Profile queries take the
    /// caller as @p0, for the caller's follow, membership and join-request state.
    /// </summary>
    public class PatronageDAL
    {
        private const string ProfileColumns = "SELECT p.ArtistProfileId, b.BandId, b.BandTitle, b.UserId, p.Description, p.ImageURL, p.BannerURL, p.IsPublished, "
            + "p.DonationEnabled, p.MessageEnabled, p.MemberRequestEnabled, "
            + "EXISTS (SELECT 1 FROM ArtistFollow f WHERE f.ArtistProfileId = p.ArtistProfileId AND f.UserId = @p0) AS IsFollowing, "
            + "EXISTS (SELECT 1 FROM BandMember m WHERE m.BandId = b.BandId AND m.UserId = @p0) AS IsMember, "
            + "IFNULL((SELECT r.Status FROM ArtistMemberRequest r WHERE r.ArtistProfileId = p.ArtistProfileId AND r.UserId = @p0), 0) AS MemberRequestStatus FROM Band b ";
        private const string ProfileOfBand = ProfileColumns + "JOIN ArtistProfile p ON p.BandId = b.BandId ";
        private const string PlanColumns = "SELECT DonationPlanId, ArtistProfileId, Title, Description, MinMonthSupport, LutePerMonth, AmountPerMonth FROM DonationPlan WHERE IsDeleted = 0 ";

        public PatronageDAL()
        {
        }

        /// <summary>The caller's own bands, each with its profile (ArtistProfileId 0 when it has none); the request is not used.</summary>
        public CommonServiceResponse<List<ArtistProfileViewModel>> PatronageMyBandList(ModuleIdRequestModel _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Query<ArtistProfileViewModel>(ProfileColumns + "LEFT JOIN ArtistProfile p ON p.BandId = b.BandId WHERE b.UserId = @p0 ORDER BY b.BandId DESC", UserId));
        }

        public CommonServiceResponse<bool> PublishUnPublishPatronageBand(MakePublishUnPublishRequest _Request, long UserId)
        {
            return DbHelper.Changed(DbHelper.Execute("UPDATE ArtistProfile SET IsPublished = 1 - IsPublished WHERE ArtistProfileId = @p0 AND UserId = @p1", _Request.ModuleId, UserId),
                "Artist profile not found.");
        }

        /// <summary>Deletes the profile with its follows, visits, message windows and join requests; Result_value is 1. Plans and subscriptions stay.</summary>
        public CommonServiceResponse<int> DeletePatronageBandProfile(MakePublishUnPublishRequest _Request, long UserId)
        {
            int _Deleted = DbHelper.Execute("DELETE FROM ArtistProfile WHERE ArtistProfileId = @p0 AND UserId = @p1", _Request.ModuleId, UserId);
            if (_Deleted == 0)
            {
                return DbHelper.Refused<int>("Artist profile not found.");
            }
            DbHelper.Execute(ProfileRows("@p0"), _Request.ModuleId);
            return DbHelper.Success(_Deleted);
        }

        /// <summary>The deletes of the follows, visits, message windows and join requests of the profiles ArtistProfileIds names (ids or a SELECT of them).</summary>
        internal static string ProfileRows(string ArtistProfileIds)
        {
            return "DELETE FROM ArtistFollow WHERE ArtistProfileId IN (" + ArtistProfileIds + "); DELETE FROM ArtistProfileVisit WHERE ArtistProfileId IN (" + ArtistProfileIds + "); "
                + "DELETE FROM ArtistMessageWindow WHERE ArtistProfileId IN (" + ArtistProfileIds + "); DELETE FROM ArtistMemberRequest WHERE ArtistProfileId IN (" + ArtistProfileIds + ")";
        }

        /// <summary>Creates the profile of band BandId, which the caller owns, or updates it when the band has one.</summary>
        public CommonServiceResponse<ArtistProfileViewModel> CreateUpdateArtistProfile(CreateArtistProfileViewModel _Request, long UserId)
        {
            if (_Request == null)
            {
                return DbHelper.Refused<ArtistProfileViewModel>("Request parameter is not initialized properly.");
            }
            long _ArtistProfileId = DbHelper.Scalar<long>("INSERT INTO ArtistProfile (BandId, UserId, Description, CreatedOn) SELECT BandId, UserId, @p2, @p3 FROM Band WHERE BandId = @p0 AND UserId = @p1 "
                + "ON CONFLICT (BandId) DO UPDATE SET Description = excluded.Description RETURNING ArtistProfileId", _Request.BandId, UserId, _Request.Description, DbHelper.Now());
            return _ArtistProfileId > 0 ? DbHelper.Success(Profile(_ArtistProfileId, UserId)) : DbHelper.Refused<ArtistProfileViewModel>("Band not found.");
        }

        /// <summary>Profile ModuleId with its plans; the visit is recorded for the caller's recent artists.</summary>
        public CommonServiceResponse<ArtistProfileViewModel> GetArtistProfileDetail(ModuleIdRequestModel _Request, long UserId)
        {
            ArtistProfileViewModel _Profile = Profile(_Request.ModuleId, UserId);
            if (_Profile != null)
            {
                DbHelper.Execute("INSERT OR REPLACE INTO ArtistProfileVisit (UserId, ArtistProfileId, VisitedOn) VALUES (@p0, @p1, @p2)", UserId, _Request.ModuleId, DbHelper.Now());
            }
            return DbHelper.Found(_Profile, "Artist profile not found.");
        }

        public CommonServiceResponse<bool> ArtistProfileFeaturesSettings(ArtistProfileFeatureSettings _Request, long UserId)
        {
            return DbHelper.Changed(DbHelper.Execute("UPDATE ArtistProfile SET DonationEnabled = @p2, MessageEnabled = @p3, MemberRequestEnabled = @p4 WHERE ArtistProfileId = @p0 AND UserId = @p1",
                _Request.ArtistProfileId, UserId, _Request.DonationEnabled, _Request.MessageEnabled, _Request.MemberRequestEnabled), "Artist profile not found.");
        }

        /// <summary>Follows the profile, or unfollows it when the caller follows it already.</summary>
        public CommonServiceResponse<bool> ArtistFollowUnFollow(ArtistFollowUnFollowViewModel _Request, long UserId)
        {
            if (DbHelper.Execute("DELETE FROM ArtistFollow WHERE ArtistProfileId = @p0 AND UserId = @p1", _Request.ArtistProfileId, UserId) > 0)
            {
                return DbHelper.Success(true);
            }
            return DbHelper.Changed(DbHelper.Execute("INSERT INTO ArtistFollow (ArtistProfileId, UserId, CreatedOn) SELECT ArtistProfileId, @p1, @p2 FROM ArtistProfile WHERE ArtistProfileId = @p0",
                _Request.ArtistProfileId, UserId, DbHelper.Now()), "Artist profile not found.");
        }

        /// <summary>Result_value is the caller's window with ArtistUserId, a member of the profile's band; the same one when it exists already.</summary>
        public CommonServiceResponse<long> CreateMessageWindow(ArtistMessageWindowViewModel _Request, long UserId)
        {
            long _WindowId = DbHelper.Scalar<long>("INSERT INTO ArtistMessageWindow (ArtistProfileId, UserId, ArtistUserId, CreatedOn) SELECT p.ArtistProfileId, @p2, m.UserId, @p3 "
                + "FROM ArtistProfile p JOIN BandMember m ON m.BandId = p.BandId WHERE p.ArtistProfileId = @p0 AND m.UserId = @p1 "
                + "ON CONFLICT (ArtistProfileId, UserId, ArtistUserId) DO UPDATE SET CreatedOn = CreatedOn RETURNING WindowId", _Request.ArtistProfileId, _Request.ArtistUserId, UserId, DbHelper.Now());
            return _WindowId > 0 ? DbHelper.Success(_WindowId) : DbHelper.Refused<long>("Artist not found.");
        }

        /// <summary>
        /// The windows the caller opened or is the artist of, newest first: TopicId is the window, Title the band's, UserId and
        /// the names the other side's. The Filter is not used.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> GetUserMessageWindowList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<AdvancedTopicViewModel>("SELECT w.WindowId AS TopicId, b.BandTitle AS Title, u.UserId, u.FirstName, u.LastName, w.CreatedOn "
                + "FROM ArtistMessageWindow w JOIN ArtistProfile p ON p.ArtistProfileId = w.ArtistProfileId JOIN Band b ON b.BandId = p.BandId "
                + "JOIN Users u ON u.UserId = CASE WHEN w.UserId = @p0 THEN w.ArtistUserId ELSE w.UserId END WHERE @p0 IN (w.UserId, w.ArtistUserId) ORDER BY w.WindowId DESC",
                _Request.PageIndex, UserId));
        }

        /// <summary>Stores the upload's MediaURL as the profile's image (Type 1) or banner (Type 2).</summary>
        public CommonServiceResponse<bool> ArtistProfileMediaUpdate(long ArtistProfileId, int Type, UploadMediaResult _UploadMediaResult, long UserId)
        {
            string _Column = Type == 1 ? "ImageURL" : Type == 2 ? "BannerURL" : null;
            if (_Column == null)
            {
                return DbHelper.Refused<bool>("Media type is not valid.");
            }
            return DbHelper.Changed(DbHelper.Execute("UPDATE ArtistProfile SET " + _Column + " = @p2 WHERE ArtistProfileId = @p0 AND UserId = @p1",
                ArtistProfileId, UserId, _UploadMediaResult.MediaURL), "Artist profile not found.");
        }

        /// <summary>Adds a plan to the caller's profile (DonationPlanId 0) or edits one of its plans; Result_value is the profile's plans.</summary>
        public CommonServiceResponse<List<DonationPlanViewModel>> CreateEditDonationDetail(DonationPlanViewModel _Request, long UserId)
        {
            bool _IsNew = _Request.DonationPlanId == 0;
            int _Changed = DbHelper.Execute(_IsNew
                ? "INSERT INTO DonationPlan (ArtistProfileId, Title, Description, MinMonthSupport, LutePerMonth, AmountPerMonth, CreatedOn) "
                    + "SELECT ArtistProfileId, @p2, @p3, @p4, @p5, @p6, @p7 FROM ArtistProfile WHERE ArtistProfileId = @p0 AND UserId = @p1"
                : "UPDATE DonationPlan SET Title = @p2, Description = @p3, MinMonthSupport = @p4, LutePerMonth = @p5, AmountPerMonth = @p6 WHERE DonationPlanId = @p7 AND IsDeleted = 0 "
                    + "AND ArtistProfileId = @p0 AND EXISTS (SELECT 1 FROM ArtistProfile WHERE ArtistProfileId = @p0 AND UserId = @p1)",
                _Request.ArtistProfileId, UserId, _Request.Title, _Request.Description, _Request.MinMonthSupport, _Request.LutePerMonth, _Request.AmountPerMonth,
                _IsNew ? DbHelper.Now() : _Request.DonationPlanId);
            if (_Changed == 0)
            {
                return DbHelper.Refused<List<DonationPlanViewModel>>(_IsNew ? "Artist profile not found." : "Donation plan not found.");
            }
            return DbHelper.Success(Plans(_Request.ArtistProfileId));
        }

        /// <summary>Marks plan ModuleId of the caller's profile deleted (its subscriptions keep naming it); Result_value is the profile's other plans.</summary>
        public CommonServiceResponse<List<DonationPlanViewModel>> DeleteDonationPlanDetail(ModuleIdRequestModel _Request, long UserId)
        {
            long _ArtistProfileId = DbHelper.Scalar<long>("SELECT d.ArtistProfileId FROM DonationPlan d JOIN ArtistProfile p ON p.ArtistProfileId = d.ArtistProfileId "
                + "WHERE d.DonationPlanId = @p0 AND d.IsDeleted = 0 AND p.UserId = @p1", _Request.ModuleId, UserId);
            if (_ArtistProfileId == 0)
            {
                return DbHelper.Refused<List<DonationPlanViewModel>>("Donation plan not found.");
            }
            DbHelper.Execute("UPDATE DonationPlan SET IsDeleted = 1 WHERE DonationPlanId = @p0", _Request.ModuleId);
            return DbHelper.Success(Plans(_ArtistProfileId));
        }

        /// <summary>The published profiles, newest first; the Filter is not used.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<ArtistProfileViewModel>>> GetFindArtistList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<ArtistProfileViewModel>(ProfileOfBand + "WHERE p.IsPublished = 1 ORDER BY p.ArtistProfileId DESC", _Request.PageIndex, UserId));
        }

        /// <summary>The profiles the caller follows, latest follow first; the Filter is not used.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<ArtistProfileViewModel>>> GetMyArtistList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<ArtistProfileViewModel>(ProfileOfBand + "JOIN ArtistFollow f ON f.ArtistProfileId = p.ArtistProfileId AND f.UserId = @p0 ORDER BY f.rowid DESC",
                _Request.PageIndex, UserId));
        }

        /// <summary>The subscriptions, pending ones included, to plans of profile Filter.ModuleId when the caller owns it, newest first.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<PatronViewModel>>> GetPatronList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<PatronViewModel>("SELECT s.UserId, u.FirstName, u.LastName, s.DonationPlanId, d.Title, s.StartDate, s.EndDate, s.Status "
                + "FROM DonationSubscription s JOIN Users u ON u.UserId = s.UserId JOIN DonationPlan d ON d.DonationPlanId = s.DonationPlanId "
                + "JOIN ArtistProfile p ON p.ArtistProfileId = s.ArtistProfileId WHERE s.ArtistProfileId = @p0 AND p.UserId = @p1 ORDER BY s.SubscriptionId DESC",
                _Request.PageIndex, _Request.Filter == null ? 0 : _Request.Filter.ModuleId, UserId));
        }

        /// <summary>The profiles the caller saw, last seen first; the Filter is not used.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<ArtistProfileViewModel>>> GetRecentArtistList(CommonPagingFilterRequest<long> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<ArtistProfileViewModel>(ProfileOfBand + "JOIN ArtistProfileVisit v ON v.ArtistProfileId = p.ArtistProfileId AND v.UserId = @p0 ORDER BY v.rowid DESC",
                _Request.PageIndex, UserId));
        }

        /// <summary>Stores the caller's pending subscription to plan ModuleId; Result_value is its booking code.</summary>
        public CommonServiceResponse<string> AddDonationSubscription(BookArtistDonationViewModel _Request, long UserId)
        {
            return DbHelper.Found(DbHelper.Scalar<string>("INSERT INTO DonationSubscription (UserId, DonationPlanId, ArtistProfileId, StartDate, EndDate, BookingCode, CreatedOn) "
                + "SELECT @p1, d.DonationPlanId, d.ArtistProfileId, @p2, @p3, @p4, @p5 FROM DonationPlan d JOIN ArtistProfile p ON p.ArtistProfileId = d.ArtistProfileId "
                + "WHERE d.DonationPlanId = @p0 AND d.IsDeleted = 0 RETURNING BookingCode",
                _Request.ModuleId, UserId, _Request.StartDate, _Request.EndDate, Guid.NewGuid().ToString("N"), DbHelper.Now()), "Donation plan not found.");
        }

        /// <summary>Stores the caller's request to join the band of profile ArtistId, pending again when asked before.</summary>
        public CommonServiceResponse<bool> SendBandMemberConnectRequest(ArtistBandMemberViewModel _Request, long UserId)
        {
            return DbHelper.Changed(DbHelper.Execute("INSERT INTO ArtistMemberRequest (ArtistProfileId, UserId, Skills, Description, BandMemberSince, CreatedOn) "
                + "SELECT ArtistProfileId, @p1, @p2, @p3, @p4, @p5 FROM ArtistProfile WHERE ArtistProfileId = @p0 ON CONFLICT (ArtistProfileId, UserId) DO UPDATE SET "
                + "Skills = excluded.Skills, Description = excluded.Description, BandMemberSince = excluded.BandMemberSince, Status = 1, CreatedOn = excluded.CreatedOn",
                _Request.ArtistId, UserId, _Request.Skills, _Request.Description, _Request.BandMemberSince, DbHelper.Now()), "Artist profile not found.");
        }

        /// <summary>The owner of profile ArtistId accepts (MemberUserId joins the band) or declines MemberUserId's pending request.</summary>
        public CommonServiceResponse<bool> SendResponseToMemberConnectRequest(ArtistBandMemberViewModel _Request, long UserId)
        {
            int _Changed = DbHelper.Execute("UPDATE ArtistMemberRequest SET Status = @p3 WHERE ArtistProfileId = @p0 AND UserId = @p1 AND Status = 1 "
                + "AND EXISTS (SELECT 1 FROM ArtistProfile WHERE ArtistProfileId = @p0 AND UserId = @p2)", _Request.ArtistId, _Request.MemberUserId, UserId, _Request.IsAccepted ? 2 : 3);
            if (_Changed > 0 && _Request.IsAccepted)
            {
                DbHelper.Execute("INSERT OR IGNORE INTO BandMember (BandId, UserId, CreatedOn) SELECT BandId, @p1, @p2 FROM ArtistProfile WHERE ArtistProfileId = @p0",
                    _Request.ArtistId, _Request.MemberUserId, DbHelper.Now());
            }
            return DbHelper.Changed(_Changed, "Member request not found.");
        }

        private static ArtistProfileViewModel Profile(long ArtistProfileId, long UserId)
        {
            ArtistProfileViewModel _Profile = DbHelper.Single<ArtistProfileViewModel>(ProfileOfBand + "WHERE p.ArtistProfileId = @p1", UserId, ArtistProfileId);
            if (_Profile != null)
            {
                _Profile.DonationPlans = Plans(ArtistProfileId);
            }
            return _Profile;
        }

        private static List<DonationPlanViewModel> Plans(long ArtistProfileId)
        {
            return DbHelper.Query<DonationPlanViewModel>(PlanColumns + "AND ArtistProfileId = @p0 ORDER BY DonationPlanId", ArtistProfileId);
        }
    }
}
