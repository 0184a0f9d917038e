/*
 * Tests three business classes against the database: SocialMediaBL for SoundCloud track and
 * YouTube video lists attached to a module row, RatingBL for ratings per user and their average,
 * and CommonActivitiesBL for publishing and deleting a row of any module. Tests get fresh users
 * from TestData.NewUserId and module ids from NewModuleId, so the lists they read hold only rows
 * the test itself wrote. Topics, bands and artist profiles are made through DiscussBL, BandBL and
 * PatronageBL. Some results are checked with direct SQL through DbHelper.Scalar rather than
 * through the business layer.
 */
using PrivoRo.BusinessLayer.Band;
using PrivoRo.BusinessLayer.CommonUtilities;
using PrivoRo.BusinessLayer.Discuss;
using PrivoRo.BusinessLayer.Patronage;
using PrivoRo.DataAccessLayer;
using PrivoRo.Models.Band;
using PrivoRo.Models.Beats;
using PrivoRo.Models.Common;
using PrivoRo.Models.Discuss;
using PrivoRo.Models.Media;
using PrivoRo.Models.Patronage;
using PrivoRo.Models.Rating;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PrivoRo.Tests
{
    public class CommonUtilitiesBLTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so these objects are not shared between tests;
        /// the shared state is the database.
        /// </summary>
        private readonly SocialMediaBL _SocialMediaBL = new SocialMediaBL();
        private readonly RatingBL _RatingBL = new RatingBL();
        private readonly CommonActivitiesBL _CommonActivitiesBL = new CommonActivitiesBL();

        /// <summary>An id of a module row that no other test links anything to.</summary>
        private static long NewModuleId()
        {
            // A random id between 2^40 and 2^50. Track, video and rating lists are keyed by module
            // and id, and a fresh random id keeps rows from other tests or earlier runs out of
            // them; a collision is very unlikely rather than ruled out.
            return Random.Shared.NextInt64(1L << 40, 1L << 50);
        }

        private static CommonPagingFilterRequest<T> Paged<T>(T Filter)
        {
            return new CommonPagingFilterRequest<T>() { PageIndex = 1, Filter = Filter };
        }

        private static ModuleIdRequestModel Id(CMModules Module, long ModuleId)
        {
            return new ModuleIdRequestModel() { Module = Module, ModuleId = ModuleId };
        }

        private string[] Tracks(long ModuleId)
        {
            // Lists the Band tracks for ModuleId with caller id 0. The result still holds every
            // user's tracks for that band in the order they were added, so listing is not limited
            // to the caller.
            return _SocialMediaBL.GetModuleSoundCloudTrackList(Paged(Id(CMModules.Band, ModuleId)), 0).Result_value.SearchResult.Select(t => t.SoundCloudTrackId).ToArray();
        }

        private RatingResultViewModel Rate(long UserId, long ModuleId, int Rating)
        {
            // Every rating here targets a Space module row. AddModuleRating returns the new
            // rating's id together with the module's average and count.
            return _RatingBL.AddModuleRating(new RatingViewModel() { Rating = Rating, Module = CMModules.Space, ModuleId = ModuleId, OwnerId = 1 }, UserId, "ip").Result_value;
        }

        [Fact]
        public void SoundCloudTracksAreAddedListedAndReplacedOnlyForTheirOwner()
        {
            long _Owner = TestData.NewUserId(), _Other = TestData.NewUserId(), _BandId = NewModuleId();

            // Both tracks of a valid batch are stored, and the call reports Result 1.
            Assert.Equal(1, _SocialMediaBL.AddSounCloudTrackList(new List<SoundCloudTrackViewModel>() {
                new SoundCloudTrackViewModel() { Module = CMModules.Band, ModuleId = _BandId, SoundCloudTrackId = "t1" },
                new SoundCloudTrackViewModel() { Module = CMModules.Band, ModuleId = _BandId, SoundCloudTrackId = "t2" } }, _Owner).Result);
            // A second user's track on the same band, so the later replace can show that it is
            // left alone.
            _SocialMediaBL.AddSounCloudTrackList(new List<SoundCloudTrackViewModel>() { new SoundCloudTrackViewModel() { Module = CMModules.Band, ModuleId = _BandId, SoundCloudTrackId = "o1" } }, _Other);
            Assert.Equal(new[] { "t1", "t2", "o1" }, Tracks(_BandId));

            // An update replaces all of the caller's tracks for the module with the given list: t1
            // and t2 go, t3 comes in, and o1 stays and now lists first.
            Assert.Equal(1, _SocialMediaBL.UpdateSoundCloudTrackList(new List<UpdateSoundCloudTrackViewModel>() {
                new UpdateSoundCloudTrackViewModel() { Module = CMModules.Band, ModuleId = _BandId, SoundCloudTrackId = "t3" } }, _Owner, "ip").Result);
            Assert.Equal(new[] { "o1", "t3" }, Tracks(_BandId));
            // One entry with no track id refuses the whole batch, so t4 is not stored either and
            // the list below is unchanged.
            Assert.Equal("Sondcloud track id can not be blank.", _SocialMediaBL.AddSounCloudTrackList(new List<SoundCloudTrackViewModel>() {
                new SoundCloudTrackViewModel() { Module = CMModules.Band, ModuleId = _BandId, SoundCloudTrackId = "t4" },
                new SoundCloudTrackViewModel() { Module = CMModules.Band, ModuleId = _BandId } }, _Owner).Error_value.ErrorText);
            Assert.Equal(new[] { "o1", "t3" }, Tracks(_BandId));
        }

        [Fact]
        public void YouTubeVideosAreAddedListedAndReplaced()
        {
            long _UserId = TestData.NewUserId(), _TopicId = NewModuleId();
            CommonPagingFilterRequest<ModuleIdRequestModel> _List = Paged(Id(CMModules.Discuss, _TopicId));

            // Replace works for videos as it does for tracks: v1 is added, then the update leaves
            // exactly v2 and v3, and LatestCount is 2.
            Assert.Equal(1, _SocialMediaBL.AddYouTubeVideoList(new List<YouTubeVideoViewModel>() { new YouTubeVideoViewModel() { Module = CMModules.Discuss, ModuleId = _TopicId, YouTubeVideoId = "v1" } }, _UserId).Result);
            Assert.Equal(1, _SocialMediaBL.UpdateYouTubeVideoList(new List<UpdateYouTubeVideoViewModel>() {
                new UpdateYouTubeVideoViewModel() { Module = CMModules.Discuss, ModuleId = _TopicId, YouTubeVideoId = "v2" },
                new UpdateYouTubeVideoViewModel() { Module = CMModules.Discuss, ModuleId = _TopicId, YouTubeVideoId = "v3" } }, _UserId, "ip").Result);

            CommonPagingResultContainer<List<YouTubeVideoViewModel>> _Page = _SocialMediaBL.GetModuleYouTubeVideoList(_List, _UserId).Result_value;
            Assert.Equal(new[] { "v2", "v3" }, _Page.SearchResult.Select(v => v.YouTubeVideoId));
            Assert.Equal(2, _Page.LatestCount);
            // The same id under the Read module lists nothing, so a video belongs to a module and
            // id pair, not to the id alone.
            Assert.Empty(_SocialMediaBL.GetModuleYouTubeVideoList(Paged(Id(CMModules.Read, _TopicId)), _UserId).Result_value.SearchResult);
            Assert.Equal("ModuleId can not be blank.", _SocialMediaBL.GetModuleYouTubeVideoList(Paged(Id(CMModules.Discuss, 0)), _UserId).Error_value.ErrorText);
        }

        [Fact]
        public void RedeemBeatListsHoldTheCallersTracksAndVideosOfEveryModule()
        {
            long _UserId = TestData.NewUserId(), _Other = TestData.NewUserId(), _ModuleId = NewModuleId();
            // The caller adds tracks to two modules and another user adds one to the same band id.
            // This lets the redeem list show that it spans modules yet holds only the caller's
            // tracks.
            _SocialMediaBL.AddSounCloudTrackList(new List<SoundCloudTrackViewModel>() {
                new SoundCloudTrackViewModel() { Module = CMModules.Band, ModuleId = _ModuleId, SoundCloudTrackId = "band" },
                new SoundCloudTrackViewModel() { Module = CMModules.Play, ModuleId = _ModuleId, SoundCloudTrackId = "play" } }, _UserId);
            _SocialMediaBL.AddSounCloudTrackList(new List<SoundCloudTrackViewModel>() { new SoundCloudTrackViewModel() { Module = CMModules.Band, ModuleId = _ModuleId, SoundCloudTrackId = "other" } }, _Other);
            _SocialMediaBL.AddYouTubeVideoList(new List<YouTubeVideoViewModel>() { new YouTubeVideoViewModel() { Module = CMModules.Read, ModuleId = _ModuleId, YouTubeVideoId = "read" } }, _UserId);

            // A null filter is accepted; the list holds the caller's band and play tracks and not
            // the other user's track.
            Assert.Equal(new[] { "band", "play" }, _SocialMediaBL.GetAllSoundCloudTrackList_RedeemBeat(Paged<PromoteSongVideoRequestViewModel>(null), _UserId).Result_value.SearchResult.Select(t => t.SoundCloudTrackId));
            YouTubeVideoViewModel _Video = _SocialMediaBL.GetAllTubeVideoList_RedeemBeat(Paged(new PromoteSongVideoRequestViewModel()), _UserId).Result_value.SearchResult.Single();
            Assert.Equal("read", _Video.YouTubeVideoId);
            // Reads the row back straight from the table to confirm the listed video is the
            // caller's own.
            Assert.Equal(_UserId, DbHelper.Scalar<long>("SELECT UserId FROM YouTubeVideo WHERE VideoId = @p0", _Video.VideoId));
            // A request with PageIndex left at 0 is refused.
            Assert.Equal("Page index can not be blank.", _SocialMediaBL.GetAllTubeVideoList_RedeemBeat(new CommonPagingFilterRequest<PromoteSongVideoRequestViewModel>(), _UserId).Error_value.ErrorText);
        }

        [Fact]
        public void RatingsAreAddedUpdatedDeletedAndListedWithTheAverage()
        {
            long _First = TestData.NewUserId("Ion"), _Second = TestData.NewUserId("Maria"), _SpaceId = NewModuleId();

            // The average after each rating is 4, then (4 + 2) / 2 = 3 over a count of 2.
            Assert.Equal(4, Rate(_First, _SpaceId, 4).AverageRating);
            RatingResultViewModel _SecondRating = Rate(_Second, _SpaceId, 2);
            Assert.Equal(3, _SecondRating.AverageRating);
            Assert.Equal(2, _SecondRating.RatingCount);

            RatingViewModel _Change = new RatingViewModel() { RatingId = _SecondRating.RatingId, Rating = 5, Module = CMModules.Space, ModuleId = _SpaceId };
            // Changing the second rating from 2 to 5 moves the average to (4 + 5) / 2 = 4.5.
            Assert.Equal(4.5f, _RatingBL.UpdateModuleRating(_Change, _Second).Result_value.AverageRating);
            List<AdvancedRatingViewModel> _List = _RatingBL.GetModuleRatingList(Paged(Id(CMModules.Space, _SpaceId)), _First).Result_value.SearchResult;
            // Each row carries the rater's first name given to TestData.NewUserId; the expected
            // order puts the later, changed rating first.
            Assert.Equal(new[] { "Maria 5", "Ion 4" }, _List.Select(r => r.FirstName + " " + r.Rating));

            // A delete by the rating's own giver succeeds and leaves only the first user's row.
            Assert.Equal(1, _RatingBL.DeleteModuleRating(new RatingViewModel() { RatingId = _SecondRating.RatingId }, _Second).Result);
            Assert.Equal("Ion", _RatingBL.GetModuleRatingList(Paged(Id(CMModules.Space, _SpaceId)), _First).Result_value.SearchResult.Single().FirstName);
        }

        [Fact]
        public void ARatingIsGivenOnceInRangeAndChangedOrDeletedOnlyByItsGiver()
        {
            long _Giver = TestData.NewUserId(), _Other = TestData.NewUserId(), _SpaceId = NewModuleId();
            // The giver's single rating of 3; every call below is expected to leave it as it is.
            long _RatingId = Rate(_Giver, _SpaceId, 3).RatingId;
            RatingViewModel _Again = new RatingViewModel() { RatingId = _RatingId, Rating = 1, Module = CMModules.Space, ModuleId = _SpaceId, OwnerId = 1 };

            // A second rating by the same user on the same module is refused, even with a
            // different value.
            Assert.Equal("You have rated it already.", _RatingBL.AddModuleRating(_Again, _Giver, "ip").Error_value.ErrorText);
            // Update looks the rating up for the caller, so another user gets "not found" rather
            // than a permission error; a delete by another user fails with code 102.
            Assert.Equal("Rating not found.", _RatingBL.UpdateModuleRating(_Again, _Other).Error_value.ErrorText);
            Assert.Equal(102, _RatingBL.DeleteModuleRating(_Again, _Other).Error_value.ErrorCode);
            _Again.Rating = 6;
            // The range check rejects 6 for a user who has not rated yet, so it applies on its
            // own, apart from the duplicate check.
            Assert.Equal("Rating should be between 1 to 5.", _RatingBL.AddModuleRating(_Again, _Other, "ip").Error_value.ErrorText);
            // The list still holds one rating of 3, so none of the refused calls changed it.
            Assert.Equal(3, _RatingBL.GetModuleRatingList(Paged(Id(CMModules.Space, _SpaceId)), _Other).Result_value.SearchResult.Single().Rating);
        }

        [Fact]
        public void OwnTopicIsPublishedUnpublishedAndDeletedWithItsCommentsButNotByAnother()
        {
            DiscussBL _DiscussBL = new DiscussBL();
            long _Owner = TestData.NewUserId(), _Other = TestData.NewUserId();
            // A new topic with a comment from another user, so the later delete can show that
            // comments go with it.
            long _TopicId = _DiscussBL.CreateTopic(new TopicViewModel() { Title = "Topic " + Guid.NewGuid() }, _Owner, "ip").Result_value;
            _DiscussBL.CreateComment(new TopicCommentViewModel() { TopicId = _TopicId, CommentType = CommentType.Text, CommentText = "hi" }, _Other, 1, "ip");
            MakePublishUnPublishRequest _Publish = new MakePublishUnPublishRequest() { Module = CMModules.Discuss, ModuleId = _TopicId };

            // Publishing looks the row up together with its owner, so another user gets "not
            // found" and nothing changes.
            Assert.Equal("Module detail not found.", _CommonActivitiesBL.UpdatePublishUnPublishDetail(_Publish, _Other).Error_value.ErrorText);
            // Each call flips the flag: the new topic starts published, the first call sets
            // IsPublished to 0 and the second sets it back to 1.
            Assert.Equal(1, _CommonActivitiesBL.UpdatePublishUnPublishDetail(_Publish, _Owner).Result);
            Assert.Equal(0, DbHelper.Scalar<long>("SELECT IsPublished FROM Topic WHERE TopicId = @p0", _TopicId));
            Assert.Equal(1, _CommonActivitiesBL.UpdatePublishUnPublishDetail(_Publish, _Owner).Result);
            Assert.Equal(1, DbHelper.Scalar<long>("SELECT IsPublished FROM Topic WHERE TopicId = @p0", _TopicId));

            // A delete by another user fails with code 102, and the row stays.
            Assert.Equal(102, _CommonActivitiesBL.DeleteModuleDetail(Id(CMModules.Discuss, _TopicId), _Other).Error_value.ErrorCode);
            Assert.Equal(1, DbHelper.Scalar<long>("SELECT COUNT(*) FROM Topic WHERE TopicId = @p0", _TopicId));
            Assert.Equal(1, _CommonActivitiesBL.DeleteModuleDetail(Id(CMModules.Discuss, _TopicId), _Owner).Result);
            // The owner's delete removes the topic and its comment; both counts are summed in one
            // query, which is expected to be 0.
            Assert.Equal(0, DbHelper.Scalar<long>("SELECT (SELECT COUNT(*) FROM Topic WHERE TopicId = @p0) + (SELECT COUNT(*) FROM TopicComment WHERE TopicId = @p0)", _TopicId));
        }

        [Fact]
        public void DeletedBandTakesItsMembersAndArtistProfileAlong()
        {
            long _Owner = TestData.NewUserId();
            // A band, an artist profile for it and one follower are created, so the delete can be
            // checked on all three related tables.
            long _BandId = new BandBL().AddBandDetail(new BandDetailViewModel() { CategoryId = 1, BandTitle = "Band " + Guid.NewGuid(), Description = "Loud" }, _Owner, "ip").Result_value;
            long _ArtistProfileId = new PatronageBL().CreateUpdateArtistProfile(new CreateArtistProfileViewModel() { BandId = _BandId, Description = "About" }, _Owner).Result_value.ArtistProfileId;
            new PatronageBL().ArtistFollowUnFollow(new ArtistFollowUnFollowViewModel() { ArtistProfileId = _ArtistProfileId }, TestData.NewUserId());

            Assert.Equal(1, _CommonActivitiesBL.DeleteModuleDetail(Id(CMModules.Band, _BandId), _Owner).Result);
            // After the band is deleted, its members, its artist profile and the profile's
            // followers must all be gone.
            Assert.Equal(0, DbHelper.Scalar<long>("SELECT (SELECT COUNT(*) FROM BandMember WHERE BandId = @p0) + (SELECT COUNT(*) FROM ArtistProfile WHERE BandId = @p0) "
                + "+ (SELECT COUNT(*) FROM ArtistFollow WHERE ArtistProfileId = @p1)", _BandId, _ArtistProfileId));
        }

        [Fact]
        public void EveryModuleHasItsTableAndABlankOrUnknownModuleIsRefused()
        {
            long _UserId = TestData.NewUserId();
            // Every module except None must reach a row lookup. An id of long.MaxValue matches no
            // row, so each module gets "not found" rather than an unsupported-module error from
            // either call.
            foreach (CMModules _Module in Enum.GetValues<CMModules>().Where(m => m != CMModules.None))
            {
                Assert.Equal("Module detail not found.", _CommonActivitiesBL.UpdatePublishUnPublishDetail(new MakePublishUnPublishRequest() { Module = _Module, ModuleId = long.MaxValue }, _UserId).Error_value.ErrorText);
                Assert.Equal("Module detail not found.", _CommonActivitiesBL.DeleteModuleDetail(Id(_Module, long.MaxValue), _UserId).Error_value.ErrorText);
            }
            // None counts as blank, while an unmapped value such as 42 is reported as unsupported.
            Assert.Equal("Module can not be blank.", _CommonActivitiesBL.DeleteModuleDetail(Id(CMModules.None, 5), _UserId).Error_value.ErrorText);
            Assert.Equal("Given module name is not supported.", _CommonActivitiesBL.DeleteModuleDetail(Id((CMModules)42, 5), _UserId).Error_value.ErrorText);
        }
    }
}
