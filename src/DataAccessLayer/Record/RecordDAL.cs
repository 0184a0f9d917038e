/*
 * Runs the producer directory, each producer's services, favourites and testimonials, plus the
 * linked-media lists and their sharing among band members, all as SQL through DbHelper with
 * positional @p parameters. Visibility is defined in one place: a producer is public once at least
 * one of its services is published, and its owner always sees it. Writes that need ownership put
 * the owner test in the WHERE clause, or in the SELECT that feeds an INSERT, so a refusal shows up
 * as zero rows changed or no id returned. Media ownership and band membership are checked in C#
 * before any share rows are written.
 */
using PrivoRo.Models.Common;
using PrivoRo.Models.Record;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoRo.DataAccessLayer.Record
{
    /// <summary>
    /// Producers (one profile a user) with their services, favourites and testimonials; others see a producer once one
    /// of its services is published. "My music" is the SoundCloudTrack (MediaType 1) and YouTubeVideo (MediaType 2)
    /// rows a user linked, which the owner shares with members of a band (MediaShare).
    /// </summary>
    public class RecordDAL
    {
        /// <summary>
        /// The LEFT JOINs keep a producer whose location or contacts are missing, with those fields
        /// left null; UserContact is joined twice, once for the email slot and once for the phone
        /// slot. Column names such as Logitude are used exactly as stored.
        /// </summary>
        private const string ProducerColumns = "SELECT p.ProducerId, p.UserId, p.CompanyName, l.City, l.Latitude, l.Logitude, e.EmailAddress, ph.PhoneNumber FROM Producer p "
            + "LEFT JOIN UserLocation l ON l.LocationId = p.LocationId LEFT JOIN UserContact e ON e.ContactId = p.ContactEmailId LEFT JOIN UserContact ph ON ph.ContactId = p.ContactPhoneId ";
        /// <summary>
        /// When every service of a producer is unpublished, this is false, and the producer
        /// disappears from the find list and from other users' views.
        /// </summary>
        private const string Published = "EXISTS (SELECT 1 FROM ProducerService WHERE ProducerId = p.ProducerId AND IsPublished = 1)";
        private const string VisibleToP0 = "(p.UserId = @p0 OR " + Published + ")";
        private const string OwnProducersOfP1 = "(SELECT ProducerId FROM Producer WHERE UserId = @p1)";
        /// <summary>
        /// IFNULL shows the master name for a known ServiceId and falls back to the producer's own
        /// ServiceTitle when the id matches no master row, such as 0 for a custom service.
        /// </summary>
        private const string ServiceColumns = "SELECT s.ProducerServiceId, s.ProducerId, s.ServiceId, IFNULL(m.ServiceName, s.ServiceTitle) AS ServiceTitle, s.IsPublished "
            + "FROM ProducerService s LEFT JOIN ProducerServiceMaster m ON m.ServiceId = s.ServiceId ";
        /// <summary>
        /// ServiceId 0 counts as a custom service; any other id must exist in
        /// ProducerServiceMaster, so for example 5 with no master row makes the write match
        /// nothing.
        /// </summary>
        private const string KnownServiceP2 = "(@p2 = 0 OR EXISTS (SELECT 1 FROM ProducerServiceMaster WHERE ServiceId = @p2))";
        private const string OwnPlaceAndContactsOfP0 = "EXISTS (SELECT 1 FROM UserLocation WHERE LocationId = @p2 AND UserId = @p0) "
            + "AND (@p3 = 0 OR EXISTS (SELECT 1 FROM UserContact WHERE ContactId = @p3 AND UserId = @p0 AND ContactType = 1)) "
            + "AND (@p4 = 0 OR EXISTS (SELECT 1 FROM UserContact WHERE ContactId = @p4 AND UserId = @p0 AND ContactType = 2))";
        private const string TestimonialColumns = "SELECT TestimonialId, ProducerId, UserId, Testimonial, IsAttached FROM ProducerTestimonial ";
        private const string TrackColumns = "SELECT t.TrackId, t.UserId, t.Module, t.ModuleId, t.SoundCloudTrackId FROM SoundCloudTrack t ";
        private const string VideoColumns = "SELECT v.VideoId, v.UserId, v.Module, v.ModuleId, v.YouTubeVideoId FROM YouTubeVideo v ";

        public RecordDAL()
        {
        }

        /// <summary>The producer with its published services.</summary>
        public CommonServiceResponse<AdvancedProducerViewModel> GetLastVisitProducerDetail(ModuleIdRequestModel _Request, long UserId)
        {
            // UserId goes first so it lands on @p0 for VisibleToP0, and the producer id becomes
            // @p1.
            AdvancedProducerViewModel _Producer = DbHelper.Single<AdvancedProducerViewModel>(ProducerColumns + "WHERE p.ProducerId = @p1 AND " + VisibleToP0, UserId, _Request.ModuleId);
            if (_Producer != null)
            {
                // Only published services are loaded here, even when the owner is viewing;
                // GetListServiceProducerDetail returns all of them.
                _Producer.Services = DbHelper.Query<ProducerServicesViewModel>(ServiceColumns + "WHERE s.ProducerId = @p0 AND s.IsPublished = 1 ORDER BY s.ProducerServiceId", _Producer.ProducerId);
            }
            return DbHelper.Found(_Producer, "Producer not found.");
        }

        /// <summary>The producers with a published service, nearest to Filter.Location first ((0, 0): newest first).</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedProducerViewModel>>> GetFindProducerList(CommonPagingFilterRequest<ProducerFilterViewModel> _Request, long UserId)
        {
            GeoLocation _Place = _Request.Filter.Location;
            // Degrees of longitude shrink toward the poles, so the longitude difference is scaled
            // by cos(latitude); at 60° the scale is 0.5, and a 2° east-west gap ranks like a 1°
            // north-south gap.
            double _Scale = Math.Cos(_Place.Latitude * Math.PI / 180);
            // Squared distance keeps the same order as distance, so no square root is needed. With
            // latitude and longitude both 0, every row gets 0 and ProducerId DESC alone decides.
            // The page index comes first, so @p0, @p1 and @p2 are latitude, longitude and scale.
            return DbHelper.Success(DbHelper.Page<AdvancedProducerViewModel>(ProducerColumns + "WHERE " + Published + " ORDER BY CASE WHEN @p0 = 0 AND @p1 = 0 THEN 0 "
                + "ELSE (l.Latitude - @p0) * (l.Latitude - @p0) + (l.Logitude - @p1) * @p2 * (l.Logitude - @p1) * @p2 END, p.ProducerId DESC",
                _Request.PageIndex, _Place.Latitude, _Place.Longitude, _Scale));
        }

        /// <summary>The caller's own producer profile with all of its services.</summary>
        public CommonServiceResponse<ListServiceProducerViewModel> GetListServiceProducerDetail(long UserId)
        {
            // Looked up by owner only, so the caller's profile is returned whether any service is
            // published or not.
            ListServiceProducerViewModel _Producer = DbHelper.Single<ListServiceProducerViewModel>("SELECT ProducerId, CompanyName, LocationId, ContactEmailId, ContactPhoneId FROM Producer WHERE UserId = @p0", UserId);
            if (_Producer != null)
            {
                // Loads every service, published or not, for the owner's management view.
                _Producer.Services = DbHelper.Query<ProducerServicesViewModel>(ServiceColumns + "WHERE s.ProducerId = @p0 ORDER BY s.ProducerServiceId", _Producer.ProducerId);
            }
            return DbHelper.Found(_Producer, "Producer profile not found.");
        }

        public CommonServiceResponse<List<ServiceMasterViewModel>> GetServiceMasterDetail(long UserId)
        {
            return DbHelper.Success(DbHelper.Query<ServiceMasterViewModel>("SELECT ServiceId, ServiceName FROM ProducerServiceMaster ORDER BY ServiceId"));
        }

        /// <summary>Refused when the caller has a profile already, or the address or a contact is not the caller's.</summary>
        public CommonServiceResponse<long> CreateProducerProfile(CreateUpdateProducerProfile _Request, long UserId)
        {
            // A user may have only one producer profile; an existing ProducerId refuses the
            // request before anything is written.
            if (DbHelper.Scalar<long>("SELECT ProducerId FROM Producer WHERE UserId = @p0", UserId) > 0)
            {
                return DbHelper.Refused<long>("Producer profile already exists.");
            }
            // The INSERT reads its values from a SELECT guarded by OwnPlaceAndContactsOfP0, so a
            // foreign location or contact inserts nothing and returns no positive id.
            long _ProducerId = DbHelper.Scalar<long>("INSERT INTO Producer (UserId, CompanyName, LocationId, ContactEmailId, ContactPhoneId, CreatedOn) "
                + "SELECT @p0, @p1, @p2, @p3, @p4, @p5 WHERE " + OwnPlaceAndContactsOfP0 + " RETURNING ProducerId",
                UserId, _Request.CompanyName, _Request.LocationId, _Request.ContactEmailId, _Request.ContactPhoneId, DbHelper.Now());
            return _ProducerId > 0 ? DbHelper.Success(_ProducerId) : DbHelper.Refused<long>("Location or contact not found.");
        }

        public CommonServiceResponse<bool> UpdateProducerProfile(CreateUpdateProducerProfile _Request, long UserId)
        {
            // ProducerId is bound as @p5 and must belong to the caller; a wrong profile, location
            // or contact all end as zero rows changed, which is why the message names all three.
            return DbHelper.Changed(DbHelper.Execute("UPDATE Producer SET CompanyName = @p1, LocationId = @p2, ContactEmailId = @p3, ContactPhoneId = @p4 "
                + "WHERE ProducerId = @p5 AND UserId = @p0 AND " + OwnPlaceAndContactsOfP0,
                UserId, _Request.CompanyName, _Request.LocationId, _Request.ContactEmailId, _Request.ContactPhoneId, _Request.ProducerId), "Producer profile, location or contact not found.");
        }

        /// <summary>Adds an unpublished service to the caller's producer; Result_value is the ProducerServiceId.</summary>
        public CommonServiceResponse<long> CreateProducerService(ProducerServicesViewModel _Request, long UserId, string IPAddress)
        {
            // The ProducerId comes from a SELECT on Producer restricted to the caller, so another
            // user's ProducerId or an unknown ServiceId yields no row and no id.
            long _ProducerServiceId = DbHelper.Scalar<long>("INSERT INTO ProducerService (ProducerId, ServiceId, ServiceTitle, IPAddress, CreatedOn) "
                + "SELECT ProducerId, @p2, @p3, @p4, @p5 FROM Producer WHERE ProducerId = @p0 AND UserId = @p1 AND " + KnownServiceP2 + " RETURNING ProducerServiceId",
                _Request.ProducerId, UserId, _Request.ServiceId, _Request.ServiceTitle, IPAddress, DbHelper.Now());
            return _ProducerServiceId > 0 ? DbHelper.Success(_ProducerServiceId) : DbHelper.Refused<long>("Producer or service not found.");
        }

        public CommonServiceResponse<bool> UpdateProducerService(ProducerServicesViewModel _Request, long UserId)
        {
            // The service's ProducerId is never changed, and the KnownServiceP2 check applies to
            // the new ServiceId just as it does on create.
            return DbHelper.Changed(DbHelper.Execute("UPDATE ProducerService SET ServiceId = @p2, ServiceTitle = @p3 WHERE ProducerServiceId = @p0 AND ProducerId IN " + OwnProducersOfP1
                + " AND " + KnownServiceP2, _Request.ProducerServiceId, UserId, _Request.ServiceId, _Request.ServiceTitle), "Service not found.");
        }

        public CommonServiceResponse<bool> DeleteProducerService(ModuleIdRequestModel _Request, long UserId)
        {
            // Only services under the caller's own producer can be deleted; otherwise no row goes.
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM ProducerService WHERE ProducerServiceId = @p0 AND ProducerId IN " + OwnProducersOfP1, _Request.ModuleId, UserId),
                "Service not found.");
        }

        public CommonServiceResponse<bool> UpdateProducerServicePublishInfo(MakePublishUnPublishRequest _Request, long UserId)
        {
            // 1 - IsPublished flips the flag; publishing the first service makes the producer
            // visible to others through Published, and unpublishing the last one hides it again.
            return DbHelper.Changed(DbHelper.Execute("UPDATE ProducerService SET IsPublished = 1 - IsPublished WHERE ProducerServiceId = @p0 AND ProducerId IN " + OwnProducersOfP1,
                _Request.ModuleId, UserId), "Service not found.");
        }

        /// <summary>The caller's favourites that are still seen, the latest added first.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedProducerViewModel>>> GetFavoriteProducerList(CommonPagingFilterRequest<ProducerFilterViewModel> _Request, long UserId)
        {
            // A favourite whose producer no longer has a published service drops out of this list,
            // but its ProducerFavourite row is kept.
            return DbHelper.Success(DbHelper.Page<AdvancedProducerViewModel>(ProducerColumns + "JOIN ProducerFavourite f ON f.ProducerId = p.ProducerId WHERE f.UserId = @p0 AND "
                + VisibleToP0 + " ORDER BY f.FavouriteId DESC", _Request.PageIndex, UserId));
        }

        /// <summary>Result_value is the favourite's id, the same one when the producer is a favourite already.</summary>
        public CommonServiceResponse<long> AddProducerToFavouriteList(ModuleIdRequestModel _Request, long UserId, string IPAddress)
        {
            // The INSERT takes its row from a visibility-checked SELECT, so a hidden or unknown
            // producer inserts nothing. On a repeat, the conflict on (ProducerId, UserId) only
            // refreshes IPAddress, and RETURNING gives the existing FavouriteId.
            long _FavouriteId = DbHelper.Scalar<long>("INSERT INTO ProducerFavourite (ProducerId, UserId, IPAddress, CreatedOn) SELECT p.ProducerId, @p0, @p2, @p3 FROM Producer p "
                + "WHERE p.ProducerId = @p1 AND " + VisibleToP0 + " ON CONFLICT (ProducerId, UserId) DO UPDATE SET IPAddress = excluded.IPAddress RETURNING FavouriteId",
                UserId, _Request.ModuleId, IPAddress, DbHelper.Now());
            return _FavouriteId > 0 ? DbHelper.Success(_FavouriteId) : DbHelper.Refused<long>("Producer not found.");
        }

        public CommonServiceResponse<bool> RemoveProducerFromFavouriteList(ModuleIdRequestModel _Request, long UserId, string IPAddress)
        {
            // Removing a producer that is not among the caller's favourites deletes no row and
            // gives the message below.
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM ProducerFavourite WHERE ProducerId = @p0 AND UserId = @p1", _Request.ModuleId, UserId),
                "Producer is not in the favourite list.");
        }

        /// <summary>Writes the testimonial of a producer the caller sees; getProducerUserId is the producer's owner.</summary>
        public CommonServiceResponse<bool> CreateTestimonial(TestimonialViewModel _Request, long UserId, string IPAddress, ref long getProducerUserId)
        {
            // The owner lookup also serves as the visibility check: 0 means the producer is
            // unknown or hidden from the caller. Because the owner always passes VisibleToP0, the
            // owner can write on their own producer.
            long _OwnerId = DbHelper.Scalar<long>("SELECT p.UserId FROM Producer p WHERE p.ProducerId = @p1 AND " + VisibleToP0, UserId, _Request.ProducerId);
            if (_OwnerId == 0)
            {
                return DbHelper.Refused<bool>("Producer not found.");
            }
            DbHelper.Execute("INSERT INTO ProducerTestimonial (ProducerId, UserId, Testimonial, IPAddress, CreatedOn) VALUES (@p0, @p1, @p2, @p3, @p4)",
                _Request.ProducerId, UserId, _Request.Testimonial, IPAddress, DbHelper.Now());
            // The out value is set only after the insert; on refusal it keeps whatever the caller
            // passed in.
            getProducerUserId = _OwnerId;
            return DbHelper.Success(true);
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<TestimonialViewModel>>> GetTestimonialNotAttachedToProfile(CommonPagingFilterRequest<TestimonialRequestViewModel> _Request, long UserId)
        {
            // The condition text is appended right after "ProducerId = @p0", so it must start with
            // a space and AND.
            return Testimonials(_Request, " AND IsAttached = 0");
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<TestimonialViewModel>>> GetTestimonialAttachedToProfile(CommonPagingFilterRequest<TestimonialRequestViewModel> _Request, long UserId)
        {
            return Testimonials(_Request, " AND IsAttached = 1");
        }

        /// <summary>Result_value is the count of testimonials changed; only the producer's owner attaches.</summary>
        public CommonServiceResponse<int> AttachTestimonialToProfile(AddRemoveTestimonialFromProfileViewModel _Request, long UserId)
        {
            // The testimonial must belong to ProducerId @p2, and that producer must be the
            // caller's, so a TestimonialId from another producer changes nothing.
            return Counted(DbHelper.Execute("UPDATE ProducerTestimonial SET IsAttached = 1 WHERE TestimonialId = @p0 AND ProducerId = @p2 AND ProducerId IN " + OwnProducersOfP1,
                _Request.TestimonialId, UserId, _Request.ProducerId));
        }

        /// <summary>The writer or the producer's owner deletes; Result_value is the count deleted.</summary>
        public CommonServiceResponse<int> DeleteTestimonial(AddRemoveTestimonialFromProfileViewModel _Request, long UserId)
        {
            // The writer (UserId = @p1) or the producer's owner may delete, but only when @p2 is
            // the testimonial's producer.
            return Counted(DbHelper.Execute("DELETE FROM ProducerTestimonial WHERE TestimonialId = @p0 AND ProducerId = @p2 AND (UserId = @p1 OR ProducerId IN " + OwnProducersOfP1 + ")",
                _Request.TestimonialId, UserId, _Request.ProducerId));
        }

        public CommonServiceResponse<int> DetachTestimonialToProfile(AddRemoveTestimonialFromProfileViewModel _Request, long UserId)
        {
            // Uses the same ownership rule as attaching; only IsAttached goes back to 0.
            return Counted(DbHelper.Execute("UPDATE ProducerTestimonial SET IsAttached = 0 WHERE TestimonialId = @p0 AND ProducerId = @p2 AND ProducerId IN " + OwnProducersOfP1,
                _Request.TestimonialId, UserId, _Request.ProducerId));
        }

        /// <summary>All testimonials of Filter.ProducerId, attached or not.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<TestimonialViewModel>>> GetProducerTestimonialList(CommonPagingFilterRequest<TestimonialRequestViewModel> _Request, long UserId)
        {
            // An empty condition leaves only the ProducerId filter.
            return Testimonials(_Request, string.Empty);
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<MyMusicSoundCloudViewModel>>> GetMyMusicSoundCloudTrackList(CommonPagingFilterRequest<MyMusicFilterViewModel> _Request, long UserId)
        {
            // Lists the caller's own tracks, highest TrackId first.
            return DbHelper.Success(DbHelper.Page<MyMusicSoundCloudViewModel>(TrackColumns + "WHERE t.UserId = @p0 ORDER BY t.TrackId DESC", _Request.PageIndex, UserId));
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<MyMusicYouTubeViewModel>>> GetMyMusicYouTubeList(CommonPagingFilterRequest<MyMusicFilterViewModel> _Request, long UserId)
        {
            // Lists the caller's own videos, highest VideoId first.
            return DbHelper.Success(DbHelper.Page<MyMusicYouTubeViewModel>(VideoColumns + "WHERE v.UserId = @p0 ORDER BY v.VideoId DESC", _Request.PageIndex, UserId));
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<MyMusicSoundCloudViewModel>>> GetTrackSharedWithMeList(CommonPagingFilterRequest<MyMusicFilterViewModel> _Request, long UserId)
        {
            // MediaType 1 in the join keeps a video share from matching a track that happens to
            // have the same id.
            return DbHelper.Success(DbHelper.Page<MyMusicSoundCloudViewModel>(TrackColumns + "JOIN MediaShare s ON s.MediaId = t.TrackId AND s.MediaType = 1 WHERE s.ShareWithId = @p0 "
                + "ORDER BY s.CreatedOn DESC, t.TrackId DESC", _Request.PageIndex, UserId));
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<MyMusicYouTubeViewModel>>> GetVideoSharedWithMeList(CommonPagingFilterRequest<MyMusicFilterViewModel> _Request, long UserId)
        {
            // MediaType 2 does the same for videos, keeping out track shares with equal ids.
            return DbHelper.Success(DbHelper.Page<MyMusicYouTubeViewModel>(VideoColumns + "JOIN MediaShare s ON s.MediaId = v.VideoId AND s.MediaType = 2 WHERE s.ShareWithId = @p0 "
                + "ORDER BY s.CreatedOn DESC, v.VideoId DESC", _Request.PageIndex, UserId));
        }

        /// <summary>All the members the caller shared the media with, on one page.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<SharedMediaMemberViewModel>>> GetMemberListMediaSharedWith(ShareMediaRequestViewModel _Request, long UserId)
        {
            // Only shares made by the caller (s.UserId = @p2) are listed, with the first shared
            // listed first.
            List<SharedMediaMemberViewModel> _Members = DbHelper.Query<SharedMediaMemberViewModel>("SELECT u.UserId, u.FirstName, u.LastName, s.BandId FROM MediaShare s "
                + "JOIN Users u ON u.UserId = s.ShareWithId WHERE s.MediaId = @p0 AND s.MediaType = @p1 AND s.UserId = @p2 ORDER BY s.CreatedOn, u.UserId",
                _Request.MediaId, _Request.MediaType, UserId);
            // Everything comes back at once, reported as page 1 with LatestCount equal to the row
            // count.
            return DbHelper.Success(new CommonPagingResultContainer<List<SharedMediaMemberViewModel>>() { SearchResult = _Members, PageIndex = 1, LatestCount = _Members.Count });
        }

        /// <summary>
        /// Shares the caller's media with members of band BandId, of which the caller is one too; SharedWithUserId is
        /// the first member it is newly shared with.
        /// </summary>
        public CommonServiceResponse<bool> ShareMediaWithMember(MultipleSharedMediaRequestViewModel _Request, long UserId, string IPAddress, ref long SharedWithUserId)
        {
            // A missing medium, someone else's, or a MediaType other than 1 or 2 all fail here,
            // because MediaOwner then returns another user or 0.
            if (MediaOwner(_Request.MediaId, _Request.MediaType) != UserId)
            {
                return DbHelper.Refused<bool>("Media not found.");
            }
            List<long> _Members = DbHelper.Query<long>("SELECT UserId FROM BandMember WHERE BandId = @p0", _Request.BandId);
            // The caller must be in the band, and every requested member must be too; a single
            // outsider refuses the whole request before any row is written. An empty ShareWithId
            // passes and shares nothing.
            if (!_Members.Contains(UserId) || _Request.ShareWithId.Any(m => !_Members.Contains(m)))
            {
                return DbHelper.Refused<bool>("Media is shared only with the members of your band.");
            }
            foreach (long _MemberId in _Request.ShareWithId)
            {
                // ON CONFLICT DO NOTHING makes an existing share change no row, so it is not
                // counted. For example, with ShareWithId [7, 9] where 7 already has the share,
                // SharedWithUserId becomes 9. It is set only while it is still 0, so a caller
                // passing a non-zero value gets it back unchanged.
                if (DbHelper.Execute("INSERT INTO MediaShare (MediaId, MediaType, ShareWithId, BandId, UserId, IPAddress, CreatedOn) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6) "
                    + "ON CONFLICT DO NOTHING", _Request.MediaId, _Request.MediaType, _MemberId, _Request.BandId, UserId, IPAddress, DbHelper.Now()) > 0 && SharedWithUserId == 0)
                {
                    SharedWithUserId = _MemberId;
                }
            }
            return DbHelper.Success(true);
        }

        public CommonServiceResponse<bool> DeleteMemberFromSharing(ShareMediaRequestViewModel _Request, long UserId)
        {
            // Only the user who made the share can remove it; other cases match no row.
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM MediaShare WHERE MediaId = @p0 AND MediaType = @p1 AND ShareWithId = @p2 AND UserId = @p3",
                _Request.MediaId, _Request.MediaType, _Request.ShareWithId, UserId), "Media is not shared with this member.");
        }

        public CommonServiceResponse<List<MyMusicShareMasterViewModel>> GetShareMasterDetail(long UserId)
        {
            return DbHelper.Success(DbHelper.Query<MyMusicShareMasterViewModel>("SELECT MediaType, MediaTypeName FROM MediaShareMaster ORDER BY MediaType"));
        }

        /// <summary>The SoundCloud (Type 1) or YouTube (Type 2) ids of the caller's linked media.</summary>
        public CommonServiceResponse<List<string>> GetMyMusicMediaId(int Type, long UserId)
        {
            // The @p0 guard means only one branch of the UNION ALL can return rows; a Type other
            // than 1 or 2 returns an empty list.
            return DbHelper.Success(DbHelper.Query<string>("SELECT SoundCloudTrackId FROM SoundCloudTrack WHERE @p0 = 1 AND UserId = @p1 "
                + "UNION ALL SELECT YouTubeVideoId FROM YouTubeVideo WHERE @p0 = 2 AND UserId = @p1", Type, UserId));
        }

        /// <summary>Track MediaId, when it is the caller's or shared with the caller.</summary>
        public CommonServiceResponse<MyMusicSoundCloudViewModel> GetSharedAudioDetail(ShareMediaRequestViewModel _Request, long UserId)
        {
            // The MediaType 1 in the subquery ties the share to tracks, so a video share with the
            // same id does not open this track.
            return DbHelper.Found(DbHelper.Single<MyMusicSoundCloudViewModel>(TrackColumns + "WHERE t.TrackId = @p0 AND (t.UserId = @p1 OR EXISTS "
                + "(SELECT 1 FROM MediaShare WHERE MediaId = t.TrackId AND MediaType = 1 AND ShareWithId = @p1))", _Request.MediaId, UserId), "Media not found.");
        }

        /// <summary>Video MediaId, when it is the caller's or shared with the caller.</summary>
        public CommonServiceResponse<MyMusicYouTubeViewModel> GetSharedVideoDetail(ShareMediaRequestViewModel _Request, long UserId)
        {
            return DbHelper.Found(DbHelper.Single<MyMusicYouTubeViewModel>(VideoColumns + "WHERE v.VideoId = @p0 AND (v.UserId = @p1 OR EXISTS "
                + "(SELECT 1 FROM MediaShare WHERE MediaId = v.VideoId AND MediaType = 2 AND ShareWithId = @p1))", _Request.MediaId, UserId), "Media not found.");
        }

        public CommonServiceResponse<TestimonialViewModel> GetTestimonialDetail_Notification(TestimonialRequestViewModel _Request, long UserId)
        {
            // The testimonial is found by TestimonialId alone, with no producer or caller
            // condition.
            return DbHelper.Found(DbHelper.Single<TestimonialViewModel>(TestimonialColumns + "WHERE TestimonialId = @p0", _Request.TestimonialId), "Testimonial not found.");
        }

        private static CommonServiceResponse<CommonPagingResultContainer<List<TestimonialViewModel>>> Testimonials(CommonPagingFilterRequest<TestimonialRequestViewModel> _Request, string Condition)
        {
            // The page index comes first, so Filter.ProducerId is @p0; Condition is pasted in
            // before the ordering, highest TestimonialId first.
            return DbHelper.Success(DbHelper.Page<TestimonialViewModel>(TestimonialColumns + "WHERE ProducerId = @p0" + Condition + " ORDER BY TestimonialId DESC",
                _Request.PageIndex, _Request.Filter.ProducerId));
        }

        private static CommonServiceResponse<int> Counted(int ChangedRows)
        {
            // Shared by the attach, detach and delete methods: any positive count is returned as
            // the result, and zero becomes the not-found refusal.
            return ChangedRows > 0 ? DbHelper.Success(ChangedRows) : DbHelper.Refused<int>("Testimonial not found.");
        }

        /// <summary>The owner of track (MediaType 1) or video (MediaType 2) MediaId; 0 when there is none.</summary>
        private static long MediaOwner(long MediaId, int MediaType)
        {
            // Only the branch whose MediaType test holds can return a row; an unknown id or type
            // yields no row, which the summary above reports as 0.
            return DbHelper.Scalar<long>("SELECT UserId FROM SoundCloudTrack WHERE @p1 = 1 AND TrackId = @p0 UNION ALL SELECT UserId FROM YouTubeVideo WHERE @p1 = 2 AND VideoId = @p0",
                MediaId, MediaType);
        }
    }
}
