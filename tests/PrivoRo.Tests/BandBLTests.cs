/*
 * Runs the band business layer against the database. Each test makes fresh users with
 * TestData.NewUserId, so rows left by other tests never match its queries. Bands are created
 * through AddBand, and results are read from the Result, Result_value or Error_value fields of
 * each response. The small helpers build the paging, search and module-id requests that most calls
 * take. Some tests also go through PatronageBL, or write BandMember and Media rows with
 * DbHelper.Execute, to set up state that the band layer only reads.
 */
using PrivoRo.BusinessLayer.Band;
using PrivoRo.BusinessLayer.Patronage;
using PrivoRo.DataAccessLayer;
using PrivoRo.Models.Band;
using PrivoRo.Models.Common;
using PrivoRo.Models.Media;
using PrivoRo.Models.Patronage;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PrivoRo.Tests
{
    public class BandBLTests
    {
        /// <summary>
        /// xUnit builds a new instance of the test class for each test, so each test gets its own
        /// BandBL.
        /// </summary>
        private readonly BandBL _BandBL = new BandBL();

        /// <summary>
        /// The N-format GUID makes the title unique, so text searches find only this test's band.
        /// "Band " is five characters, so Substring(10) later cuts into the GUID digits.
        /// </summary>
        private static string NewTitle()
        {
            return "Band " + Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Adds a band in category 1, subcategory 2 and returns its id. A new band starts
        /// unpublished, and MakeBandPublishUnPublish toggles that state. So with Publish set, one
        /// call publishes the band, and the call must answer 1.
        /// </summary>
        private long AddBand(long UserId, string Title, bool Publish = false)
        {
            long _BandId = _BandBL.AddBandDetail(new BandDetailViewModel() { CategoryId = 1, SubCategoryId = 2, BandTitle = Title, Description = "Loud" }, UserId, "ip").Result_value;
            if (Publish)
            {
                Assert.Equal(1, _BandBL.MakeBandPublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _BandId }, UserId).Result);
            }
            return _BandId;
        }

        /// <summary>
        /// Page index 1 is needed because a request left at index 0 is refused with "Page index can
        /// not be blank.".
        /// </summary>
        private static CommonPagingFilterRequest<T> Paged<T>(T Filter)
        {
            return new CommonPagingFilterRequest<T>() { PageIndex = 1, Filter = Filter };
        }

        /// <summary>
        /// A null text browses every band. An empty string is refused by the search call.
        /// </summary>
        private static CommonPagingFilterRequest<BandFilterRequest> Search(string Text)
        {
            return Paged(new BandFilterRequest() { SearchString = Text });
        }

        private static ModuleIdRequestModel Id(long ModuleId)
        {
            return new ModuleIdRequestModel() { ModuleId = ModuleId };
        }

        [Fact]
        public void CategoriesCarryTheirSubCategoriesWhichAreSearchedByText()
        {
            // Category 1 is expected to hold exactly the three subcategories asserted below, in
            // name order.
            BandCategoryViewModel _Rock = _BandBL.GetBandCategorySubCategoryList().Result_value.Single(c => c.CategoryId == 1);

            Assert.Equal(new[] { "Hard Rock", "Indie", "Punk" }, _Rock.SubCategoryList.Select(s => s.SubCategoryName));
            // The flat subcategory call must return the same ids, in the same order, as the list
            // nested in the category.
            Assert.Equal(_Rock.SubCategoryList.Select(s => s.SubCategoryId), _BandBL.GetBandAllSubCategoryOfCategoryList(new FilterSubCategoryList() { CategoryId = 1 }, 0).Result_value.Select(s => s.SubCategoryId));
            // The search matches text anywhere in the name: "unk" finds "Punk". The next line
            // shows the search stays inside the given category.
            Assert.Equal("Punk", _BandBL.SearchBandSubCategoryList(new FilterSubCategoryList() { CategoryId = 1, SearchData = "unk" }, 0).Result_value.Single().SubCategoryName);
            Assert.Empty(_BandBL.SearchBandSubCategoryList(new FilterSubCategoryList() { CategoryId = 2, SearchData = "unk" }, 0).Result_value);
        }

        [Fact]
        public void OwnBandIsCreatedEditedPublishedAndDeleted()
        {
            long _UserId = TestData.NewUserId();
            long _BandId = AddBand(_UserId, NewTitle());

            // The update answers 1 and rewrites the category, subcategory and title of the
            // caller's own band.
            Assert.Equal(1, _BandBL.UpdateBandDetail(new BandDetailViewModel() { BandId = _BandId, CategoryId = 2, SubCategoryId = 5, BandTitle = "Renamed" }, _UserId).Result);
            BandDetailViewModel _Band = _BandBL.GetUserBandList(Paged<string>(null), _UserId).Result_value.SearchResult.Single();
            // Both sides are object arrays, compared element by element with Equals. That is why
            // 2L and 5L are written: a boxed int 2 does not equal a boxed long 2.
            Assert.Equal(new object[] { _BandId, 2L, 5L, "Renamed", false }, new object[] { _Band.BandId, _Band.CategoryId, _Band.SubCategoryId, _Band.BandTitle, _Band.IsPublished });
            // With a null filter, the redeem-beat list serves the caller's own bands.
            Assert.Equal(_BandId, _BandBL.GetUserBandList_RedeemBeat(Paged<string>(null), _UserId).Result_value.SearchResult.Single().BandId);

            // Each call flips the state, and both calls answer 1: the first publishes, the second
            // unpublishes.
            Assert.Equal(1, _BandBL.MakeBandPublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _BandId }, _UserId).Result);
            Assert.True(_BandBL.GetBandDetail(Id(_BandId), _UserId).Result_value.IsPublished);
            Assert.Equal(1, _BandBL.MakeBandPublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _BandId }, _UserId).Result);
            Assert.False(_BandBL.GetBandDetail(Id(_BandId), _UserId).Result_value.IsPublished);

            // An artist profile and a donation plan are hung off the band, so the later lines can
            // check that deleting the band takes them along.
            long _ArtistProfileId = new PatronageBL().CreateUpdateArtistProfile(new CreateArtistProfileViewModel() { BandId = _BandId, Description = "About" }, _UserId).Result_value.ArtistProfileId;
            DonationPlanViewModel _Plan = new DonationPlanViewModel() { ArtistProfileId = _ArtistProfileId, Title = "Gold", Description = "Thanks", MinMonthSupport = 3, LutePerMonth = 125 };
            long _PlanId = new PatronageBL().CreateEditDonationDetail(_Plan, _UserId).Result_value.Single().DonationPlanId;

            // After the delete, the plan can no longer be subscribed to, the profile can no longer
            // be edited, both lists are empty and the detail is not found.
            Assert.Equal(1, _BandBL.DeleteBandDetail(Id(_BandId), _UserId).Result);
            Assert.Equal("Donation plan not found.", new PatronageBL().AddDonationSubscription(new BookArtistDonationViewModel() { ModuleId = _PlanId, StartDate = 100, EndDate = 200 }, TestData.NewUserId()).Error_value.ErrorText);
            Assert.Equal("Artist profile not found.", new PatronageBL().CreateEditDonationDetail(_Plan, _UserId).Error_value.ErrorText);
            Assert.Empty(_BandBL.GetUserBandList(Paged<string>(null), _UserId).Result_value.SearchResult);
            Assert.Empty(_BandBL.GetUserBandList_RedeemBeat(Paged<string>(null), _UserId).Result_value.SearchResult);
            Assert.Equal("Band not found.", _BandBL.GetBandDetail(Id(_BandId), _UserId).Error_value.ErrorText);
        }

        [Fact]
        public void ABandThatIsNotTheCallersIsNotChanged()
        {
            long _Owner = TestData.NewUserId();
            long _Other = TestData.NewUserId();
            long _BandId = AddBand(_Owner, "Mine");

            // A non-owner's update is refused with error code 102. Publish and delete instead
            // answer Result 0, and the band is left as it was.
            Assert.Equal(102, _BandBL.UpdateBandDetail(new BandDetailViewModel() { BandId = _BandId, CategoryId = 2, BandTitle = "Taken" }, _Other).Error_value.ErrorCode);
            Assert.Equal(0, _BandBL.MakeBandPublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _BandId }, _Other).Result);
            Assert.Equal(0, _BandBL.DeleteBandDetail(Id(_BandId), _Other).Result);

            // A non-owner can still read the unpublished band's detail, which shows the first
            // title and the unpublished state.
            BandDetailViewModel _Band = _BandBL.GetBandDetail(Id(_BandId), _Other).Result_value;
            Assert.Equal("Mine", _Band.BandTitle);
            Assert.False(_Band.IsPublished);
        }

        [Fact]
        public void BandImagesAreTheBandsMediaRowsAndTheOwnListOnlyServesTheOwner()
        {
            long _Owner = TestData.NewUserId();
            long _BandId = AddBand(_Owner, NewTitle(), true);
            // Two Media rows under module Band and one under module Record, all with the band's
            // id. Only the module decides which rows belong to the band. The enum is turned into
            // text when joined, so MediaURL_T becomes "tBand" or "tRecord".
            foreach (CMModules _Module in new[] { CMModules.Band, CMModules.Band, CMModules.Record })
            {
                DbHelper.Execute("INSERT INTO Media (UserId, Module, ModuleId, TypeOfMedia, MediaURL, MediaURL_S, MediaURL_T, CreatedOn) VALUES (@p0, @p1, @p2, 1, 'u', 's', @p3, 0)",
                    _Owner, _Module, _BandId, "t" + _Module);
            }
            CommonPagingFilterRequest<ModuleIdRequestModel> _Request = Paged(Id(_BandId));

            CommonPagingResultContainer<List<MediaViewModel>> _Own = _BandBL.GetUserBandImagesList(_Request, _Owner).Result_value;
            // LatestCount is 2 because the Record row is left out.
            Assert.Equal(2, _Own.LatestCount);
            Assert.All(_Own.SearchResult, m => Assert.Equal((CMModules.Band, _BandId, "tBand"), (m.Module, m.ModuleId, m.MediaURL_T)));
            // The own-images list gives another user nothing, while the public images list gives
            // anyone the same media ids.
            Assert.Equal(0, _BandBL.GetUserBandImagesList(_Request, TestData.NewUserId()).Result_value.LatestCount);
            Assert.Equal(_Own.SearchResult.Select(m => m.MediaId), _BandBL.GetBandImagesList(_Request, TestData.NewUserId()).Result_value.SearchResult.Select(m => m.MediaId));
            // Browsing shows the band with the thumbnail URL of its Band media, "tBand".
            Assert.Equal("tBand", _BandBL.GetBandThumbnailViewList(Search(null), _Owner).Result_value.SearchResult.First(b => b.BandId == _BandId).MediaURL_T);
        }

        [Fact]
        public void FavoriteBandsAreAddedOnceListedSearchedAndRemoved()
        {
            long _UserId = TestData.NewUserId();
            string _Title = NewTitle();
            long _BandId = AddBand(TestData.NewUserId(), _Title, true);

            long _FavoriteId = _BandBL.AddBandToFavoriteList(Id(_BandId), _UserId, "ip").Result_value;
            // Adding the same band again returns the first favorite id instead of making a second
            // row.
            Assert.Equal(_FavoriteId, _BandBL.AddBandToFavoriteList(Id(_BandId), _UserId, "ip").Result_value);
            Assert.Equal(_BandId, _BandBL.GetUserFavoriteBandList(Paged<string>(null), _UserId).Result_value.SearchResult.Single().BandId);
            // Searches favorites by a slice of the GUID part of the title.
            Assert.Equal(_BandId, _BandBL.SearchFavoriteBandList(Search(_Title.Substring(10)), _UserId).Result_value.SearchResult.Single().BandId);
            Assert.Empty(_BandBL.SearchFavoriteBandList(Search("no such band"), _UserId).Result_value.SearchResult);

            Assert.Equal(1, _BandBL.RemoveBandFromFavoriteList(Id(_BandId), _UserId).Result);
            // The second removal finds no row and answers 0.
            Assert.Equal(0, _BandBL.RemoveBandFromFavoriteList(Id(_BandId), _UserId).Result);
            Assert.Empty(_BandBL.GetUserFavoriteBandList(Paged<string>(null), _UserId).Result_value.SearchResult);
            Assert.Equal("Band not found.", _BandBL.AddBandToFavoriteList(Id(-1), _UserId, "ip").Error_value.ErrorText);
        }

        [Fact]
        public void AMemberSeesTheBandAndLeavesItButTheOwnerStays()
        {
            long _Owner = TestData.NewUserId();
            long _Member = TestData.NewUserId();
            long _BandId = AddBand(_Owner, NewTitle());
            // Membership is written straight into BandMember, since this test needs only the row.
            DbHelper.Execute("INSERT INTO BandMember (BandId, UserId, CreatedOn) VALUES (@p0, @p1, 0)", _BandId, _Member);

            Assert.Equal(_BandId, _BandBL.GetUserBandMemberList(Paged<string>(null), _Member).Result_value.SearchResult.Single().BandId);
            // The owner has no BandMember row, so the member list is empty for the owner, and the
            // owner cannot leave: 0.
            Assert.Empty(_BandBL.GetUserBandMemberList(Paged<string>(null), _Owner).Result_value.SearchResult);
            Assert.Equal(0, _BandBL.RemoveFromBandMemberList(Id(_BandId), _Owner).Result);

            Assert.Equal(1, _BandBL.RemoveFromBandMemberList(Id(_BandId), _Member).Result);
            Assert.Equal(0, _BandBL.RemoveFromBandMemberList(Id(_BandId), _Member).Result);
            Assert.Empty(_BandBL.GetUserBandMemberList(Paged<string>(null), _Member).Result_value.SearchResult);
            // The member leaving does not touch the band: it still belongs to the owner.
            Assert.Equal(_BandId, _BandBL.GetUserBandList_RedeemBeat(Paged<string>(null), _Owner).Result_value.SearchResult.Single().BandId);
        }

        [Fact]
        public void PublishedBandsAreBrowsedSearchedAndShownButUnpublishedOnesAreNotBrowsed()
        {
            long _Owner = TestData.NewUserId();
            long _Viewer = TestData.NewUserId();
            string _Title = NewTitle();
            long _Published = AddBand(_Owner, _Title, true);
            // The hidden band's title starts with _Title. So the Single on the search below proves
            // that unpublished bands are not found by search.
            long _Hidden = AddBand(_Owner, _Title + " hidden");

            List<long> _Browsed = _BandBL.GetBandThumbnailViewList(Search(null), _Viewer).Result_value.SearchResult.Select(b => b.BandId).ToList();
            Assert.Contains(_Published, _Browsed);
            Assert.DoesNotContain(_Hidden, _Browsed);
            Assert.Equal(_Published, _BandBL.SearchBandThumbnailViewList(Search(_Title), _Viewer).Result_value.SearchResult.Single().BandId);

            Assert.Equal(_Title, _BandBL.GetBandDetail(Id(_Published), _Viewer).Result_value.BandTitle);
            Assert.Equal(_Title, _BandBL.GetLastVisitBandDetail(Id(_Published), _Viewer).Result_value.BandTitle);
        }

        [Fact]
        public void RedeemBeatListsTheBandsOfTheUserInTheFilterElseOfTheCaller()
        {
            long _Owner = TestData.NewUserId();
            long _Caller = TestData.NewUserId();
            long _BandId = AddBand(_Owner, NewTitle());

            // The filter text is read as the user id whose bands are listed. Here the caller sees
            // the owner's band.
            Assert.Equal(_BandId, _BandBL.GetUserBandList_RedeemBeat(Paged(_Owner.ToString()), _Caller).Result_value.SearchResult.Single().BandId);
            // An empty filter falls back to the caller, who has no bands. Text that is not a
            // number, such as "abc", is refused with error code 101.
            Assert.Empty(_BandBL.GetUserBandList_RedeemBeat(Paged(string.Empty), _Caller).Result_value.SearchResult);
            Assert.Equal(101, _BandBL.GetUserBandList_RedeemBeat(Paged("abc"), _Caller).Error_value.ErrorCode);
        }

        [Fact]
        public void BlankRequestsAreRefusedBeforeTheDatabase()
        {
            long _UserId = TestData.NewUserId();

            // Each missing field is refused with its own message.
            Assert.Equal("Title can not be blank.", _BandBL.AddBandDetail(new BandDetailViewModel() { CategoryId = 1 }, _UserId, "ip").Error_value.ErrorText);
            Assert.Equal("Category can not be blank.", _BandBL.UpdateBandDetail(new BandDetailViewModel() { BandId = 1, BandTitle = "x" }, _UserId).Error_value.ErrorText);
            Assert.Equal("Search text can not be blank.", _BandBL.SearchBandThumbnailViewList(Search(""), _UserId).Error_value.ErrorText);
            Assert.Equal("Page index can not be blank.", _BandBL.GetUserBandList(new CommonPagingFilterRequest<string>(), _UserId).Error_value.ErrorText);
            // A new user with a proper page gets an empty list, not an error.
            Assert.Empty(_BandBL.GetUserBandList(Paged<string>(null), _UserId).Result_value.SearchResult);
        }
    }
}
