/*
 * Exercises PlayBL performances against a shared database. Each test makes fresh users with
 * TestData.NewUserId and unique titles, so its rows stay apart from those of other tests. Add
 * creates a performance and, unless told not to, publishes it with one toggle call. Detail reads a
 * performance through the last-visit view. Ids turns a paged result into its PlayIds in order, so
 * each list assertion checks order as well as content. The tests cover what owners, visitors, band
 * members and strangers may see and do, interest with its push line, and validation messages.
 */
using PrivoRo.BusinessLayer.Band;
using PrivoRo.BusinessLayer.Play;
using PrivoRo.BusinessLayer.User;
using PrivoRo.DataAccessLayer;
using PrivoRo.Models.Band;
using PrivoRo.Models.Common;
using PrivoRo.Models.DeviceInfo;
using PrivoRo.Models.Play;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PrivoRo.Tests
{
    public class PlayBLTests
    {
        // Any ModuleType but Band is the owner's own performance.
        private const int OwnType = 2;
        /// <summary>
        /// Rounds DbHelper.Now() down to a multiple of 86400 and adds three such steps, so the
        /// value is more than two and at most three steps ahead of now. For Now = 1000000 it gives
        /// (11 + 3) * 86400 = 1209600. Being ahead of now is what makes these performances count as
        /// coming.
        /// </summary>
        private static readonly long _Coming = (DbHelper.Now() / 86400 + 3) * 86400;
        /// <summary>
        /// Forty steps before _Coming, so at least 37 steps before now, which puts it among
        /// finished performances in every listing that splits coming from past.
        /// </summary>
        private static readonly long _Past = _Coming - 40 * 86400;
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own PlayBL.
        /// </summary>
        private readonly PlayBL _PlayBL = new PlayBL();

        private static string NewTitle()
        {
            // The 32 hex digits of a new Guid make the title unique, so a title search finds only
            // the rows this test made.
            return "Gig " + Guid.NewGuid().ToString("N");
        }

        private long Add(long UserId, string Title, long Start, bool Publish = true, int ModuleType = OwnType, long? ModuleId = null)
        {
            // The end is one 86400 step after the start, and StartTime is 20 * 3600 after the
            // start; the first test checks that StartTime comes back as _Coming + 20 * 3600.
            long _PlayId = _PlayBL.AddPerformance(new PerformanceViewModel() { ModuleType = ModuleType, ModuleId = ModuleId, Title = Title, DateRangeStart = Start,
                DateRangeEnd = Start + 86400, StartTime = Start + 20 * 3600 }, UserId).Result_value;
            // A new performance starts unpublished, which the draft cases rely on, so a single
            // toggle publishes it. Asserting Result 1 stops the test here if publishing fails,
            // instead of showing up later as a missing row.
            if (Publish)
            {
                Assert.Equal(1, PublishToggle(_PlayId, UserId).Result);
            }
            return _PlayId;
        }

        private CommonServiceResponse<bool> PublishToggle(long PlayId, long UserId)
        {
            // The same call publishes or unpublishes depending on the current state, so calling it
            // twice restores the state it started from.
            return _PlayBL.MakePerformancePublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = PlayId, Module = CMModules.Play }, UserId);
        }

        private CommonServiceResponse<AdvancedPerformanceViewModel> Detail(long PlayId, long UserId)
        {
            // Result 0 from this view means the caller may not see the performance.
            return _PlayBL.GetLastVisitPerformance(new ModuleIdRequestModel() { ModuleId = PlayId }, UserId);
        }

        private static CommonPagingFilterRequest<PlayRequestViewModel> Page(long ArtistId = 0, string SearchText = null)
        {
            // An ArtistId of 0 and a null SearchText leave those filters off.
            return new CommonPagingFilterRequest<PlayRequestViewModel>() { PageIndex = 1, Filter = new PlayRequestViewModel() { ArtistId = ArtistId, SearchText = SearchText } };
        }

        private static long[] Ids(CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> Response)
        {
            return Response.Result_value.SearchResult.Select(p => p.PlayId).ToArray();
        }

        [Fact]
        public void OthersBrowseAnArtistsPublishedPerformancesAndTheComingOnesAreFound()
        {
            // The three rows share the unique title prefix, so a row missing from a title search
            // is left out for its date or draft state, not for its title.
            long _ArtistId = TestData.NewUserId();
            long _VisitorId = TestData.NewUserId();
            string _Title = NewTitle();
            long _Shown = Add(_ArtistId, _Title, _Coming);
            long _Over = Add(_ArtistId, _Title + " over", _Past);
            long _Draft = Add(_ArtistId, _Title + " draft", _Coming, false);

            AdvancedPerformanceViewModel _Detail = Detail(_Shown, _VisitorId).Result_value;
            Assert.Equal(_Title, _Detail.Title);
            Assert.Equal(_ArtistId, _Detail.UserId);
            Assert.Equal(_Coming + 20 * 3600, _Detail.StartTime);
            // A draft is hidden from others with the same message as a missing performance, yet
            // its owner gets it.
            Assert.Equal("Performance not found.", _PlayBL.GetPerformanceDetailForNotification(new ModuleIdRequestModel() { ModuleId = _Draft }, _VisitorId).Error_value.ErrorText);
            Assert.Equal(1, _PlayBL.GetPerformanceDetailForNotification(new ModuleIdRequestModel() { ModuleId = _Draft }, _ArtistId).Result);

            // The find list holds only published coming performances, so the past row and the
            // draft drop out.
            Assert.Equal(new[] { _Shown }, Ids(_PlayBL.GetFindPerformanceList(Page(0, _Title), _VisitorId)));
            Assert.Equal(new[] { _Shown }, Ids(_PlayBL.GetLineUpList(new PlayRequestViewModel() { ArtistId = _ArtistId }, _VisitorId)));
            Assert.Equal(new[] { _Shown }, _PlayBL.GetListPerformanceDetail(Page(0, _Title), _VisitorId).Result_value.PerformanceList.SearchResult.Select(p => p.PlayId));
            // A request with no Filter at all is accepted here and succeeds.
            Assert.Equal(1, _PlayBL.GetListPerformanceDetail(new CommonPagingFilterRequest<PlayRequestViewModel>() { PageIndex = 1 }, _VisitorId).Result);
            // Another user sees only the artist's published rows, past ones included, with the
            // later start first.
            Assert.Equal(new[] { _Shown, _Over }, Ids(_PlayBL.GetUserPerformanceList(Page(_ArtistId), _VisitorId)));
            // With no ArtistId the caller's own list includes the draft; the draft and _Shown
            // start together, and the later-added draft is asserted first.
            Assert.Equal(new[] { _Draft, _Shown, _Over }, Ids(_PlayBL.GetUserPerformanceList(new CommonPagingFilterRequest<PlayRequestViewModel>() { PageIndex = 1 }, _ArtistId)));
            // This list keeps drafts out even for the owner and puts the earlier start first, the
            // reverse of GetUserPerformanceList.
            Assert.Equal(new[] { _Over, _Shown }, Ids(_PlayBL.GetUserPerformanceList_RedeemBeat(Page(_ArtistId), _ArtistId)));
        }

        [Fact]
        public void OwnPerformanceIsUpdatedPublishedListedAndDeletedOnlyByItsOwner()
        {
            long _OwnerId = TestData.NewUserId();
            long _OtherId = TestData.NewUserId();
            string _Title = NewTitle();
            long _PlayId = Add(_OwnerId, "Old", _Coming, false);
            ModuleIdRequestModel _Request = new ModuleIdRequestModel() { ModuleId = _PlayId };

            // An unpublished performance is hidden from other users.
            Assert.Equal(0, Detail(_PlayId, _OtherId).Result);
            // Moving every date into the past is allowed; the detail below still returns the past
            // performance to another user.
            Assert.Equal(1, _PlayBL.UpdatePerformance(new PerformanceViewModel() { PlayId = _PlayId, ModuleType = OwnType, Title = _Title, DateRangeStart = _Past, DateRangeEnd = _Past, StartTime = _Past }, _OwnerId).Result);
            // An update by someone other than the owner gives Result 0 rather than an error
            // message.
            Assert.Equal(0, _PlayBL.UpdatePerformance(new PerformanceViewModel() { PlayId = _PlayId, ModuleType = OwnType, Title = "Taken", DateRangeStart = 1, DateRangeEnd = 1, StartTime = 1 }, _OtherId).Result);
            Assert.Equal(0, PublishToggle(_PlayId, _OtherId).Result);
            Assert.Equal(1, PublishToggle(_PlayId, _OwnerId).Result);
            Assert.Equal(_Past, Detail(_PlayId, _OtherId).Result_value.DateRangeEnd);
            Assert.Equal(_Title, Detail(_PlayId, _OtherId).Result_value.Title);
            Assert.Equal(new[] { _PlayId }, Ids(_PlayBL.GetMyPerformanceList(new PlayRequestViewModel(), _OwnerId)));
            // The upper-cased title still matches, so this search ignores case.
            Assert.Equal(new[] { _PlayId }, Ids(_PlayBL.GetSerachMyPerformanceList(new PlayRequestViewModel() { SearchText = _Title.ToUpper() }, _OwnerId)));
            // The search covers only the caller's own performances.
            Assert.Empty(Ids(_PlayBL.GetSerachMyPerformanceList(new PlayRequestViewModel() { SearchText = _Title }, _OtherId)));
            // This interest row gives the delete something to remove along with the performance.
            Assert.Equal(1, _PlayBL.AddUserInterest(new PerformanceInterestViewModel() { PlayId = _PlayId, InterestType = 1 }, _OtherId).Result);

            Assert.Equal(0, _PlayBL.DeletePerformance(_Request, _OtherId).Result);
            Assert.Equal(1, _PlayBL.DeletePerformance(_Request, _OwnerId).Result);
            Assert.Equal(0, Detail(_PlayId, _OwnerId).Result);
            // Deleting the performance also removes its interest rows, checked directly in the
            // table.
            Assert.Equal(0, DbHelper.Scalar<long>("SELECT COUNT(*) FROM PerformanceInterest WHERE PlayId = @p0", _PlayId));
        }

        [Fact]
        public void BandMembersManageTheBandsPerformancesWhichAreInTheirLineUp()
        {
            long _BandOwnerId = TestData.NewUserId();
            long _MemberId = TestData.NewUserId();
            long _StrangerId = TestData.NewUserId();
            // The band's creator is never written to BandMember here, yet below it has the same
            // rights as the inserted member.
            long _BandId = new BandBL().AddBandDetail(new BandDetailViewModel() { CategoryId = 1, BandTitle = NewTitle() }, _BandOwnerId, "ip").Result_value;
            DbHelper.Execute("INSERT INTO BandMember (BandId, UserId, CreatedOn) VALUES (@p0, @p1, @p2)", _BandId, _MemberId, DbHelper.Now());
            // For a band performance ModuleId is the band id, and membership of that band decides
            // who may add, update, publish and delete it.
            PerformanceViewModel _Gig = new PerformanceViewModel() { ModuleType = (int)ModuleTypes.Band, ModuleId = _BandId, Title = NewTitle(), DateRangeStart = _Coming, DateRangeEnd = _Coming, StartTime = _Coming };

            Assert.Equal("You are not a member of this band.", _PlayBL.AddPerformance(_Gig, _StrangerId).Error_value.ErrorText);
            long _PlayId = _PlayBL.AddPerformance(_Gig, _MemberId).Result_value;
            // With PlayId set, the same model serves as the update request.
            _Gig.PlayId = _PlayId;
            _Gig.Title = "Renamed";

            Assert.Equal(1, PublishToggle(_PlayId, _BandOwnerId).Result);
            Assert.Equal(1, _PlayBL.UpdatePerformance(_Gig, _BandOwnerId).Result);
            Assert.Equal("You are not a member of this band.", _PlayBL.UpdatePerformance(_Gig, _StrangerId).Error_value.ErrorText);
            Assert.Equal(0, PublishToggle(_PlayId, _StrangerId).Result);
            Assert.Equal(0, _PlayBL.DeletePerformance(new ModuleIdRequestModel() { ModuleId = _PlayId }, _StrangerId).Result);
            AdvancedPerformanceViewModel _Detail = Detail(_PlayId, _StrangerId).Result_value;
            // The member who created it stays recorded as UserId after the band owner's update.
            Assert.Equal(_MemberId, _Detail.UserId);
            Assert.Equal("Renamed", _Detail.Title);
            // The band owner's own list includes the performance, though another member created
            // it.
            Assert.Equal(new[] { _PlayId }, Ids(_PlayBL.GetMyPerformanceList(new PlayRequestViewModel(), _BandOwnerId)));
            Assert.Equal(new[] { _PlayId }, Ids(_PlayBL.GetLineUpList(new PlayRequestViewModel() { ArtistId = _BandOwnerId }, _StrangerId)));
            // The stranger has no band, so their lineup stays empty.
            Assert.Empty(Ids(_PlayBL.GetLineUpList(new PlayRequestViewModel() { ArtistId = _StrangerId }, _StrangerId)));
        }

        [Fact]
        public void InterestIsPushedToTheOwnerAndTakenBack()
        {
            long _OwnerId = TestData.NewUserId();
            // The device id is built from the user id so that its line in the shared outbox file
            // can be found.
            string _DeviceId = "play-" + _OwnerId;
            Assert.Equal(1, new UserBL().UpdateDeviceInfo(new DeviceInfoViewModel() { DeviceId = _DeviceId, DeviceType = DeviceType.Android }, _OwnerId).Result);
            long _PlayId = Add(_OwnerId, NewTitle(), _Coming);
            long _FanId = TestData.NewUserId();

            long _InterestId = _PlayBL.AddUserInterest(new PerformanceInterestViewModel() { PlayId = _PlayId, InterestType = 1 }, _FanId).Result_value;

            // Exactly one outbox line starts with this device id and platform, and its last
            // tab-separated field is 1.
            Assert.Single(TestData.OutboxLines("push.txt"), l => l.StartsWith(_DeviceId + "\tAndroid\t") && l.EndsWith("\t1"));
            // A second interest from the same fan returns the same id, so the stored row takes the
            // new type instead of a second row being added, as the count of 1 below confirms.
            Assert.Equal(_InterestId, _PlayBL.AddUserInterest(new PerformanceInterestViewModel() { PlayId = _PlayId, InterestType = 2 }, _FanId).Result_value);
            AdvancedPerformanceViewModel _Detail = Detail(_PlayId, _FanId).Result_value;
            Assert.Equal(1, _Detail.InterestCount);
            Assert.Equal(2, _Detail.InterestType);
            Assert.Contains(_PlayId, _PlayBL.GetListPerformanceDetail(Page(), _FanId).Result_value.InterestedList.Select(p => p.PlayId));
            // Removal must name the stored type; type 1 no longer matches.
            Assert.Equal("Interest not found.", _PlayBL.RemoveUserInterest(new PerformanceInterestViewModel() { PlayId = _PlayId, InterestType = 1 }, _FanId).Error_value.ErrorText);
            Assert.Equal(1, _PlayBL.RemoveUserInterest(new PerformanceInterestViewModel() { PlayId = _PlayId, InterestType = 2 }, _FanId).Result);
            // The owner sees the count back at 0.
            Assert.Equal(0, Detail(_PlayId, _OwnerId).Result_value.InterestCount);
        }

        [Fact]
        public void InterestInAnUnpublishedPerformanceIsRefusedWithoutAPush()
        {
            long _OwnerId = TestData.NewUserId();
            long _PlayId = Add(_OwnerId, NewTitle(), _Coming, false);

            CommonServiceResponse<long> _Response = _PlayBL.AddUserInterest(new PerformanceInterestViewModel() { PlayId = _PlayId, InterestType = 1 }, TestData.NewUserId());

            Assert.Equal(102, _Response.Error_value.ErrorCode);
            Assert.Equal("Performance not found.", _Response.Error_value.ErrorText);
            // No notification row for the owner shows the refusal came before any push was
            // recorded.
            Assert.Equal(0, DbHelper.Scalar<long>("SELECT COUNT(*) FROM Notification WHERE UserId = @p0", _OwnerId));
        }

        [Fact]
        public void RequestsMissingWhatTheJobNeedsAreRefusedAsValidation()
        {
            long _UserId = TestData.NewUserId();
            // A band performance without ModuleId is refused with code 102.
            CommonServiceResponse<long> _NoBand = _PlayBL.AddPerformance(new PerformanceViewModel() { ModuleType = (int)ModuleTypes.Band, Title = "Gig", DateRangeStart = 1, DateRangeEnd = 1, StartTime = 1 }, _UserId);

            Assert.Equal(102, _NoBand.Error_value.ErrorCode);
            Assert.Equal("Band id can not be blank.", _NoBand.Error_value.ErrorText);
            // An empty model is refused for its missing PlayId.
            Assert.Equal("Play id can not be blank.", _PlayBL.UpdatePerformance(new PerformanceViewModel(), _UserId).Error_value.ErrorText);
            // An empty string counts as blank, not as match-all.
            Assert.Equal("Search text can not be blank.", _PlayBL.GetSerachMyPerformanceList(new PlayRequestViewModel() { SearchText = string.Empty }, _UserId).Error_value.ErrorText);
            Assert.Equal("Artist id can not be blank.", _PlayBL.GetUserPerformanceList_RedeemBeat(Page(), _UserId).Error_value.ErrorText);
            // This call refuses a paging request without a Filter, though GetListPerformanceDetail
            // accepted one.
            Assert.Equal("Request parameter is not initialized properly.", _PlayBL.GetFindPerformanceList(new CommonPagingFilterRequest<PlayRequestViewModel>() { PageIndex = 1 }, _UserId).Error_value.ErrorText);
            // An InterestType left at 0 is refused.
            Assert.Equal("Invalid interest type value.", _PlayBL.AddUserInterest(new PerformanceInterestViewModel() { PlayId = 1 }, _UserId).Error_value.ErrorText);
            // A user with no performances gets an empty list, not an error.
            Assert.Empty(Ids(_PlayBL.GetMyPerformanceList(new PlayRequestViewModel(), _UserId)));
        }
    }
}
