/*
 * Exercises SpaceBL end to end against the test database. Each test signs up fresh users through
 * TestData and gives them locations through UserBL. It then adds and publishes spaces and checks
 * search, favourites, ownership rules, validation errors and visit scheduling by the results and
 * error texts the business layer returns. A space added through AddSpace gets a new location of
 * its owner and sixteen rents. Scheduling works from _Day, a day start three days ahead, so the
 * hours asked about lie in the future. The tests rely on fresh ids instead of cleanup, since all
 * of them share one database file that TestData empties only when the module loads.
 */
using PrivoRo.BusinessLayer.Space;
using PrivoRo.BusinessLayer.User;
using PrivoRo.DataAccessLayer;
using PrivoRo.Models.Common;
using PrivoRo.Models.DeviceInfo;
using PrivoRo.Models.ManageLocation;
using PrivoRo.Models.Space;
using PrivoRo.Models.User;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PrivoRo.Tests
{
    public class SpaceBLTests
    {
        private readonly SpaceBL _SpaceBL = new SpaceBL();
        private readonly UserBL _UserBL = new UserBL();
        private static readonly Random _Random = new Random();
        /// <summary>
        /// Unix seconds floored to the start of today, plus three days. With Now = 1,000,000 this
        /// gives (11 + 3) * 86400 = 1,209,600, the start of a day whose visiting hours all lie
        /// ahead.
        /// </summary>
        private static readonly long _Day = (DbHelper.Now() / 86400 + 3) * 86400;

        /// <summary>
        /// Builds Count rents with amounts First, First + 1 and so on. Rents(10) gives 10 to 25,
        /// which the detail check expects back in that order; the default of 16 is the count
        /// AddSpace accepts, while 15 is refused.
        /// </summary>
        private static List<SpaceRentDetailViewModel> Rents(float First, int Count = 16)
        {
            return Enumerable.Range(0, Count).Select(i => new SpaceRentDetailViewModel() { Price = new Money() { Amount = First + i, Currency = 2 } }).ToList();
        }

        private static CommonPagingFilterRequest<string> FirstPage(string Filter = null)
        {
            return new CommonPagingFilterRequest<string>() { PageIndex = 1, Filter = Filter };
        }

        /// <summary>
        /// Adds a location for the user at the given latitude and longitude 23.5 and returns its
        /// id; a space may only use a location of its own owner.
        /// </summary>
        private long NewLocation(long UserId, double Latitude)
        {
            return _UserBL.AddUserLocation(new UserLocationViewModel() { CountryName = "Romania", StateName = "Cluj", City = "Cluj-Napoca", Street = "Str. Horea 2", Zip = "400174",
                Latitude = Latitude, Logitude = 23.5 }, UserId, "ip").Result_value;
        }

        /// <summary>
        /// Each space gets a new location of the owner, so the latitude chosen here is what
        /// distance search sees.
        /// </summary>
        private long AddSpace(long OwnerId, string Title = "Blue room", double Latitude = 46.7)
        {
            return _SpaceBL.AddSpace(new SpaceViewModel() { LocationId = NewLocation(OwnerId, Latitude), Title = Title, RentDetail = Rents(10) }, OwnerId, "ip").Result_value;
        }

        /// <summary>
        /// NewPublishedSpace expects Result 1 for the owner. Spaces not published through this stay
        /// hidden from other users, favourites and scheduling.
        /// </summary>
        private CommonServiceResponse<bool> Publish(long SpaceId, long UserId)
        {
            return _SpaceBL.MakeSpacePublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = SpaceId, Module = CMModules.Space }, UserId);
        }

        private long NewPublishedSpace(long OwnerId, double Latitude = 46.7)
        {
            long _SpaceId = AddSpace(OwnerId, "Blue room", Latitude);
            Assert.Equal(1, Publish(_SpaceId, OwnerId).Result);
            return _SpaceId;
        }

        /// <summary>
        /// Reads a space as UserId sees it; Result 0 marks a space the user may not see, whether
        /// unpublished or deleted.
        /// </summary>
        private CommonServiceResponse<AdvancedSpaceViewModel> Detail(long SpaceId, long UserId)
        {
            return _SpaceBL.GetLastVisitSpaceDetail(new ModuleIdRequestModel() { ModuleId = SpaceId }, UserId);
        }

        private long NewEmailContact(long UserId)
        {
            return _UserBL.CreateEmailIdWithVerificationCode(new UserEmailIdViewModel() { EmailAddress = TestData.NewEmail() }, UserId, "ip").Result_value;
        }

        private CommonServiceResponse<long> Schedule(long SpaceId, long VisitorId, long ScheduleDate, long EmailContactId)
        {
            return _SpaceBL.ScheduleMeetingForSpace(new CreateSpaceScheduleMeetingViewModel() { SpaceId = SpaceId, SpaceTitle = "Blue room", ScheduleDate = ScheduleDate, EmailContactId = EmailContactId }, VisitorId);
        }

        /// <summary>
        /// SelectedDate is five seconds into _Day, so the call asks about that day's hours; with
        /// nothing booked the tests expect 9 to 20.
        /// </summary>
        private List<int> AvailableHours(long SpaceId, long UserId)
        {
            return _SpaceBL.GetAvailableTimeForSelectedDate(new ScheduleMeetingRequestViewModel() { SpaceId = SpaceId, SelectedDate = _Day + 5 }, UserId).Result_value;
        }

        [Fact]
        public void SpacesAreFoundNearestFirstBySupplierAndByTheirOwner()
        {
            // A random first name for the owner lets text search match this one space only.
            string _Supplier = "Sup" + Guid.NewGuid().ToString("N").Substring(0, 8);
            long _OwnerId = TestData.NewUserId(_Supplier);
            // A latitude between -70 and -80, far from the 46.7 and 45.1 used elsewhere, keeps
            // this space nearest to the filter location even with other tests' spaces in the
            // database.
            double _Latitude = -70 - _Random.NextDouble() * 10;
            long _SpaceId = NewPublishedSpace(_OwnerId, _Latitude);
            long _VisitorId = TestData.NewUserId();
            SpaceFilterViewModel _Filter = new SpaceFilterViewModel() { UserLocation = new GeoLocation() { Latitude = _Latitude, Longitude = 23.5 } };

            AdvancedSpaceViewModel _Detail = Detail(_SpaceId, _VisitorId).Result_value;
            Assert.Equal(_OwnerId, _Detail.UserId);
            // The sixteen amounts come back in the order they were added.
            Assert.Equal(Enumerable.Range(10, 16).Select(i => (float)i), _Detail.RentDetail.Select(r => r.Price.Amount));
            Assert.Equal(_SpaceId, _SpaceBL.GetFindSpaceList(new CommonPagingFilterRequest<SpaceFilterViewModel>() { PageIndex = 1, Filter = _Filter }, _VisitorId).Result_value.SearchResult.First().SpaceId);
            _Filter.SearchText = _Supplier;
            Assert.Equal(_SpaceId, _SpaceBL.GetFindSpaceListByFilter(new CommonPagingFilterRequest<SpaceFilterViewModel>() { PageIndex = 1, Filter = _Filter }, _VisitorId).Result_value.SearchResult.Single().SpaceId);
            Assert.Equal(_SpaceId, _SpaceBL.GetUserSpaceList(FirstPage(), _OwnerId).Result_value.SearchResult.Single().SpaceId);
            // With the owner's id as filter, a visitor sees the owner's spaces.
            Assert.Equal(_SpaceId, _SpaceBL.GetUserSpaceList_RedeemBeat(FirstPage(_OwnerId.ToString()), _VisitorId).Result_value.SearchResult.Single().SpaceId);
            // With an empty filter, the caller's own spaces come back.
            Assert.Equal(_SpaceId, _SpaceBL.GetUserSpaceList_RedeemBeat(FirstPage(string.Empty), _OwnerId).Result_value.SearchResult.Single().SpaceId);
        }

        [Fact]
        public void FindListWithoutALocationShowsTheNewestAndNeedsPageAndFilter()
        {
            long _SpaceId = NewPublishedSpace(TestData.NewUserId());

            CommonPagingFilterRequest<SpaceFilterViewModel> _Request = new CommonPagingFilterRequest<SpaceFilterViewModel>() { PageIndex = 1, Filter = new SpaceFilterViewModel() };

            // Without UserLocation the newest space comes first, and user id 0 is accepted.
            Assert.Equal(_SpaceId, _SpaceBL.GetFindSpaceList(_Request, 0).Result_value.SearchResult.First().SpaceId);
            // A missing Filter is reported as an error instead of an empty list.
            Assert.Equal("Filter parameter is not initialized properly.", _SpaceBL.GetFindSpaceList(new CommonPagingFilterRequest<SpaceFilterViewModel>() { PageIndex = 1 }, 0).Error_value.ErrorText);
            // PageIndex left at its default counts as blank.
            Assert.Equal("Page index can not be blank.", _SpaceBL.GetFindSpaceListByFilter(new CommonPagingFilterRequest<SpaceFilterViewModel>() { Filter = new SpaceFilterViewModel() }, 0).Error_value.ErrorText);
        }

        [Fact]
        public void FavouriteSpacesAreAddedOnceListedAndRemoved()
        {
            long _SpaceId = NewPublishedSpace(TestData.NewUserId());
            long _UserId = TestData.NewUserId();
            ModuleIdRequestModel _Request = new ModuleIdRequestModel() { ModuleId = _SpaceId, Module = CMModules.Space };

            long _FavouriteId = _SpaceBL.AddSpaceToFavouriteList(_Request, _UserId, "ip").Result_value;

            Assert.True(_FavouriteId > 0);
            // Adding again returns the existing favourite id, not a second one.
            Assert.Equal(_FavouriteId, _SpaceBL.AddSpaceToFavouriteList(_Request, _UserId, "ip").Result_value);
            Assert.Equal(_SpaceId, _SpaceBL.GetFavouriteSpaceList(FirstPage(), _UserId).Result_value.SearchResult.Single().SpaceId);
            Assert.Equal(1, _SpaceBL.RemoveSpaceFromFavouriteList(_Request, _UserId, "ip").Result);
            // Removing a favourite that is already gone yields 0 instead of an error.
            Assert.Equal(0, _SpaceBL.RemoveSpaceFromFavouriteList(_Request, _UserId, "ip").Result);
            Assert.Empty(_SpaceBL.GetFavouriteSpaceList(FirstPage(), _UserId).Result_value.SearchResult);
            // A space that was never published cannot become a favourite.
            Assert.Equal(0, _SpaceBL.AddSpaceToFavouriteList(new ModuleIdRequestModel() { ModuleId = AddSpace(TestData.NewUserId()) }, _UserId, "ip").Result);
        }

        [Fact]
        public void OwnSpaceIsUpdatedPublishedAndDeletedOnlyByItsOwner()
        {
            long _OwnerId = TestData.NewUserId();
            long _OtherId = TestData.NewUserId();
            long _SpaceId = AddSpace(_OwnerId);

            // Before publishing, another user cannot see the space.
            Assert.Equal(0, Detail(_SpaceId, _OtherId).Result);
            Assert.Equal(1, Publish(_SpaceId, _OwnerId).Result);
            // Update moves the space to a new location and replaces its rents with amounts 50 to
            // 65.
            Assert.Equal(1, _SpaceBL.UpdateSpace(new SpaceViewModel() { SpaceId = _SpaceId, LocationId = NewLocation(_OwnerId, 45.1), Title = "Green room", RentDetail = Rents(50) }, _OwnerId).Result);
            AdvancedSpaceViewModel _Detail = Detail(_SpaceId, _OtherId).Result_value;
            Assert.Equal("Green room", _Detail.Title);
            Assert.Equal(45.1, _Detail.Latitude);
            // The last of Rents(50) has amount 50 + 15 = 65, and its Rent reads back as 65.
            Assert.Equal(65, _Detail.RentDetail.Last().Rent);
            // Another user is refused even when the location given is their own.
            Assert.Equal(0, _SpaceBL.UpdateSpace(new SpaceViewModel() { SpaceId = _SpaceId, LocationId = NewLocation(_OtherId, 45.1), Title = "Mine", RentDetail = Rents(1) }, _OtherId).Result);
            Assert.Equal(0, Publish(_SpaceId, _OtherId).Result);

            // This favourite of the other user lets the checks below show that the owner's delete
            // also clears it.
            _SpaceBL.AddSpaceToFavouriteList(new ModuleIdRequestModel() { ModuleId = _SpaceId }, _OtherId, "ip");
            Assert.Equal(0, _SpaceBL.DeleteSpace(new ModuleIdRequestModel() { ModuleId = _SpaceId }, _OtherId).Result);
            Assert.Equal(1, _SpaceBL.DeleteSpace(new ModuleIdRequestModel() { ModuleId = _SpaceId }, _OwnerId).Result);
            Assert.Equal(0, Detail(_SpaceId, _OwnerId).Result);
            // The space's rent rows go with it.
            Assert.Equal(0, DbHelper.Scalar<long>("SELECT COUNT(*) FROM SpaceRent WHERE SpaceId = @p0", _SpaceId));
            Assert.Empty(_SpaceBL.GetFavouriteSpaceList(FirstPage(), _OtherId).Result_value.SearchResult);
        }

        [Fact]
        public void SpaceNeedsAllSixteenRentsAndAnAddressOfTheOwner()
        {
            long _OwnerId = TestData.NewUserId();
            // The location belongs to a different user and only 15 rents are given, so each call
            // below fails on a separate rule.
            SpaceViewModel _Space = new SpaceViewModel() { LocationId = NewLocation(TestData.NewUserId(), 46.7), Title = "Room", RentDetail = Rents(1, 15) };

            CommonServiceResponse<long> _Short = _SpaceBL.AddSpace(_Space, _OwnerId, "ip");
            _Space.RentDetail = Rents(1);
            CommonServiceResponse<long> _NotOwnAddress = _SpaceBL.AddSpace(_Space, _OwnerId, "ip");

            // Rents are checked before location ownership, so the first call reports the rents
            // with code 102.
            Assert.Equal(102, _Short.Error_value.ErrorCode);
            Assert.Equal("Please enter all 4 type rent detail.", _Short.Error_value.ErrorText);
            Assert.Equal("Location not found.", _NotOwnAddress.Error_value.ErrorText);
            // Neither failed call stored a space for the owner.
            Assert.Empty(_SpaceBL.GetUserSpaceList(FirstPage(), _OwnerId).Result_value.SearchResult);
        }

        [Fact]
        public void ScheduledVisitIsPushedToTheOwnerAndItsHourIsNoLongerOffered()
        {
            long _OwnerId = TestData.NewUserId();
            string _DeviceId = "space-" + _OwnerId;
            // Registers an Android device for the owner so the booking can be pushed to it.
            Assert.Equal(1, _UserBL.UpdateDeviceInfo(new DeviceInfoViewModel() { DeviceId = _DeviceId, DeviceType = DeviceType.Android }, _OwnerId).Result);
            long _SpaceId = NewPublishedSpace(_OwnerId);
            long _VisitorId = TestData.NewUserId();
            long _EmailId = NewEmailContact(_VisitorId);
            // An empty day offers the twelve hours 9 through 20.
            Assert.Equal(Enumerable.Range(9, 12), AvailableHours(_SpaceId, _VisitorId));

            // Books 10:15 on _Day, which is 10 * 3600 + 900 seconds past its start.
            CommonServiceResponse<long> _Meeting = Schedule(_SpaceId, _VisitorId, _Day + 10 * 3600 + 900, _EmailId);

            // The push outbox holds tab-separated lines; one for the owner's Android device ending
            // in the field 2 shows the owner was notified.
            Assert.Contains(TestData.OutboxLines("push.txt"), l => l.StartsWith(_DeviceId + "\tAndroid\t") && l.EndsWith("\t2"));
            Assert.DoesNotContain(10, AvailableHours(_SpaceId, _VisitorId));
            Assert.Equal(11, AvailableHours(_SpaceId, _VisitorId).Count);
            // A visit at 10:00 is refused although the booking is at 10:15, so a booking takes its
            // whole hour.
            Assert.Equal("This time is already booked.", Schedule(_SpaceId, _VisitorId, _Day + 10 * 3600, _EmailId).Error_value.ErrorText);
            AdvancedSpaceViewModel _Opened = _SpaceBL.GetSpaceDetailNotificationWithMeetingId(new ModuleIdRequestModel() { SubModuleId = _Meeting.Result_value }, _OwnerId).Result_value;
            Assert.Equal(_SpaceId, _Opened.SpaceId);
            Assert.Equal(_Day + 10 * 3600 + 900, _Opened.ScheduleDate);
            Assert.EndsWith("@test.example", _Opened.EmailAddress);
            // Only the owner may open the meeting by its id.
            Assert.Equal(0, _SpaceBL.GetSpaceDetailNotificationWithMeetingId(new ModuleIdRequestModel() { SubModuleId = _Meeting.Result_value }, TestData.NewUserId()).Result);
        }

        [Fact]
        public void SuggestedTimesAreFreeVisitingHoursAhead()
        {
            long _SpaceId = NewPublishedSpace(TestData.NewUserId());
            long _VisitorId = TestData.NewUserId();
            ScheduleMeetingRequestViewModel _Request = new ScheduleMeetingRequestViewModel() { SpaceId = _SpaceId };

            List<int> _Suggested = _SpaceBL.GetSuggestedDateTimeForMeeting(_Request, _VisitorId).Result_value;
            // Booking the first suggestion must succeed, which shows suggested times are bookable.
            Assert.Equal(1, Schedule(_SpaceId, _VisitorId, _Suggested[0], NewEmailContact(_VisitorId)).Result);

            Assert.Equal(5, _Suggested.Count);
            // Each suggestion is in the future, and t % 86400 / 3600 is its hour of the day,
            // between 9 and 20. For 10:15 that is 36900 / 3600 = 10.
            Assert.All(_Suggested, t => Assert.True(t > DbHelper.Now() && t % 86400 / 3600 >= 9 && t % 86400 / 3600 <= 20));
            // Once the first suggestion is booked, the next call's first four are the old second
            // to fifth, so suggestions are the earliest free hours in order.
            Assert.Equal(_Suggested.Skip(1), _SpaceBL.GetSuggestedDateTimeForMeeting(_Request, _VisitorId).Result_value.Take(4));
        }

        [Fact]
        public void VisitNeedsAContactOfTheVisitorAndASpaceTheyCanSee()
        {
            long _OwnerId = TestData.NewUserId();
            long _SpaceId = NewPublishedSpace(_OwnerId);
            long _VisitorId = TestData.NewUserId();

            // Contact id 0 means no contact at all and is rejected with code 102.
            CommonServiceResponse<long> _NoContact = Schedule(_SpaceId, _VisitorId, _Day + 12 * 3600, 0);

            Assert.Equal(102, _NoContact.Error_value.ErrorCode);
            Assert.Equal("Email and phone both can not be blank. Please select at least one.", _NoContact.Error_value.ErrorText);
            // A contact of the owner is not one of the visitor's.
            Assert.Equal("Contact not found.", Schedule(_SpaceId, _VisitorId, _Day + 12 * 3600, NewEmailContact(_OwnerId)).Error_value.ErrorText);
            // An unpublished space cannot be visited.
            Assert.Equal("Space not found.", Schedule(AddSpace(_OwnerId), _VisitorId, _Day + 12 * 3600, NewEmailContact(_VisitorId)).Error_value.ErrorText);
            // None of the failed bookings left a notification for the owner.
            Assert.Equal(0, DbHelper.Scalar<long>("SELECT COUNT(*) FROM Notification WHERE UserId = @p0", _OwnerId));
        }
    }
}
