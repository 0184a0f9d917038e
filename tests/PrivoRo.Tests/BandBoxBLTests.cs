/*
 * Runs the BandBox parts of the business layer against the database and its seeded buildings and
 * rooms: building details, room filters, bookings and their payment links, waiting lists and
 * calendar events. Times are Unix second counts. Day gives each user a day of their own, so
 * bookings in different tests never overlap. The calendar tests create a visit, a performance and
 * a lesson series through SpaceBL, PlayBL and LearnBL. They read them back through
 * EventBL.GetMyEventList, one event type and user at a time. Mails are checked with
 * TestData.LastMailTo.
 */
using PrivoRo.BusinessLayer.Band;
using PrivoRo.BusinessLayer.BandBox;
using PrivoRo.BusinessLayer.Booking;
using PrivoRo.BusinessLayer.Calender;
using PrivoRo.BusinessLayer.Learn;
using PrivoRo.BusinessLayer.Play;
using PrivoRo.BusinessLayer.Space;
using PrivoRo.BusinessLayer.User;
using PrivoRo.DataAccessLayer;
using PrivoRo.Models.Band;
using PrivoRo.Models.BandBox;
using PrivoRo.Models.Billing;
using PrivoRo.Models.Booking;
using PrivoRo.Models.Calender;
using PrivoRo.Models.Common;
using PrivoRo.Models.Learn;
using PrivoRo.Models.ManageLocation;
using PrivoRo.Models.Play;
using PrivoRo.Models.Space;
using PrivoRo.Models.User;
using PrivoRo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PrivoRo.Tests
{
    public class BandBoxBLTests
    {
        /// <summary>
        /// A booking answers this prefix followed by the encrypted "bookingId_userId" text, as the
        /// payment-link test decrypts it.
        /// </summary>
        private const string PaymentLink = "https://payment.bandspace.example/PaymentGateway/Index/";
        private readonly BuildingBL _BuildingBL = new BuildingBL();
        private readonly BookingBL _BookingBL = new BookingBL();
        private readonly EventBL _EventBL = new EventBL();

        // Each user books on a day of their own, so no two tests book the same hours of a room.
        private static long Day(long UserId) => 2000000000L + UserId * 86400;

        /// <summary>
        /// EndDate is Start plus Hours times 3600. For example, Hours 3 gives an end 10800 seconds
        /// after the start. By default a booking lasts two hours in building 1.
        /// </summary>
        private CommonServiceResponse<string> Book(long UserId, long RoomId, long Start, long Hours = 2, long BuildingId = 1)
        {
            return _BookingBL.AddBooking(new BookingViewModel() { BuildingId = BuildingId, RoomId = RoomId, StartDate = Start, EndDate = Start + Hours * 3600 }, UserId);
        }

        private CommonServiceResponse<int> Join(long UserId, long RoomId, string Description = "Any evening")
        {
            return _BookingBL.JoinWaitingList(new JoinBandBoxWaitingListRequestViewModel() { RoomId = RoomId, Description = Description }, UserId);
        }

        private static long[] RoomIds(CommonServiceResponse<List<RoomViewModel>> Response) => Response.Result_value.Select(r => r.RoomId).ToArray();

        /// <summary>
        /// TodayDate is the database's now, so only coming events are listed. The type is sent as
        /// its int value; 0 and 9 are refused.
        /// </summary>
        private CommonServiceResponse<CommonPagingResultContainer<List<EventViewModel>>> Events(long UserId, EventType Type, int PageIndex = 1)
        {
            return _EventBL.GetMyEventList(new CommonPagingFilterRequest<CalendarRequestViewModel>() { PageIndex = PageIndex, Filter = new CalendarRequestViewModel() { TodayDate = DbHelper.Now(), Type = (int)Type } }, UserId);
        }

        /// <summary>
        /// Takes only the first page of events.
        /// </summary>
        private long[] EventIds(long UserId, EventType Type) => Events(UserId, Type).Result_value.SearchResult.Select(e => e.EventId).ToArray();

        private CommonServiceResponse<List<EventMemberViewModel>> Decline(long UserId, int Type, long EventId, long EventUserId)
        {
            return _EventBL.DeclineEvent(new DeclinedMessageViewModel() { Type = Type, EventId = EventId, EventUserId = EventUserId }, UserId);
        }

        // The visitor's appointment at the owner's published space: the meeting id.
        private static long Visit(long OwnerId, long VisitorId)
        {
            // The owner needs a location and a published space before a visit can be scheduled.
            // The space is given sixteen rent details, each of 10 in currency 1.
            UserBL _UserBL = new UserBL();
            SpaceBL _SpaceBL = new SpaceBL();
            long _LocationId = _UserBL.AddUserLocation(new UserLocationViewModel() { CountryName = "Romania", StateName = "Cluj", City = "Cluj-Napoca", Street = "Str. Horea 2", Zip = "400174", Latitude = 46.7, Logitude = 23.5 }, OwnerId, "ip").Result_value;
            long _SpaceId = _SpaceBL.AddSpace(new SpaceViewModel() { LocationId = _LocationId, Title = "Blue room",
                RentDetail = Enumerable.Range(0, 16).Select(i => new SpaceRentDetailViewModel() { Price = new Money() { Amount = 10, Currency = 1 } }).ToList() }, OwnerId, "ip").Result_value;
            Assert.Equal(1, _SpaceBL.MakeSpacePublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _SpaceId }, OwnerId).Result);
            // The visitor needs an email contact for the meeting. ScheduleDate rounds now down to
            // a whole day, adds three days and then ten hours. For example, now = 1000000 gives 11
            // days, so 14 * 86400 + 36000 = 1245600.
            long _ContactId = _UserBL.CreateEmailIdWithVerificationCode(new UserEmailIdViewModel() { EmailAddress = TestData.NewEmail() }, VisitorId, "ip").Result_value;
            return _SpaceBL.ScheduleMeetingForSpace(new CreateSpaceScheduleMeetingViewModel() { SpaceId = _SpaceId, SpaceTitle = "Blue room",
                ScheduleDate = (DbHelper.Now() / 86400 + 3) * 86400 + 10 * 3600, EmailContactId = _ContactId }, VisitorId).Result_value;
        }

        [Fact]
        public void BuildingDetailCarriesTheLinksAndRoomsAreListedAndFiltered()
        {
            long _UserId = TestData.NewUserId();

            BuildingViewModel _Building = _BuildingBL.BuildingDetail(1).Result_value;
            Assert.Equal("BandBox Cluj", _Building.BuildingName);
            Assert.Equal("https://portal.example/Home/AboutUs", _Building.AboutUsLink);
            Assert.Equal("http://portal.example/Home/MembershipAgreement#cancel-policy", _Building.BookingCancelPolicyLink);
            // An unknown id is "not found", while 0 is treated as blank.
            Assert.Equal("Building not found.", _BuildingBL.BuildingDetail(99).Error_value.ErrorText);
            Assert.Equal("Building id can not blank.", _BuildingBL.BuildingDetail(0).Error_value.ErrorText);
            // Building 1 lists rooms 1 to 3. A null filter lists all five seeded rooms.
            Assert.Equal(new long[] { 1, 2, 3 }, RoomIds(_BuildingBL.BuildingRoomList(1, _UserId)));
            Assert.Equal(new long[] { 1, 2, 3, 4, 5 }, RoomIds(_BuildingBL.FilterRooms(null, _UserId)));
        }

        [Fact]
        public void ABookingIsStoredUnpaidAndAnswersThePaymentLinkOfItsCodeAndUser()
        {
            long _UserId = TestData.NewUserId();

            // Books room 2 for three hours, starting ten hours into the user's own day.
            string _Link = Book(_UserId, 2, Day(_UserId) + 10 * 3600, 3).Result_value;

            MyRoomViewModel _Mine = _BookingBL.MyBookingList(1, _UserId).Result_value.Single();
            Assert.StartsWith(PaymentLink, _Link);
            // The link's tail decrypts to the booking id and user id joined by '_'.
            Assert.Equal(_Mine.BookingId + "_" + _UserId, GenerateCryptograhy.Decrypt(_Link.Substring(PaymentLink.Length)));
            // The test expects an amount of 60 for these three hours, stored unpaid.
            Assert.Equal(("Room B", 60f, false), (_Mine.RoomName, _Mine.Amount, _Mine.IsPaid));
            Assert.Empty(_BookingBL.MyBookingList(2, _UserId).Result_value);
            // A null request still returns the invoice page. A new user's invoice list is empty.
            MySpaceInvoiceViewModel _Invoice = _BookingBL.GetBandBoxInvoiceList(null, _UserId).Result_value.SearchResult.Single();
            Assert.Equal((_Mine.BookingId, "BandBox Cluj", 60f, false), (_Invoice.BookingId, _Invoice.BuildingName, _Invoice.Amount, _Invoice.IsPaid));
            Assert.Empty(_BookingBL.GetBandBoxInvoiceList(new BandBoxInvoiceListRequestViewModel() { PageIndex = 1 }, TestData.NewUserId()).Result_value.SearchResult);
        }

        [Fact]
        public void ARoomIsBookedOnceAtATimeAndFilteredOutMeanwhile()
        {
            long _UserId = TestData.NewUserId();
            long _Start = Day(_UserId) + 10 * 3600;

            // Books room 3 from hour 10 to hour 12 of the day.
            Assert.Equal(1, Book(_UserId, 3, _Start).Result);
            // Hours 11 to 13 overlap that booking, so another user is refused.
            Assert.Equal("The room is already booked at this time.", Book(TestData.NewUserId(), 3, _Start + 3600).Error_value.ErrorText);
            // Hours 12 to 14 only touch the first booking's end, so they are accepted.
            Assert.Equal(1, Book(_UserId, 3, _Start + 2 * 3600).Result);
            // Room 4 is refused under building 1 as not found. Room id 0 is refused as blank.
            Assert.Equal("Room not found.", Book(_UserId, 4, _Start).Error_value.ErrorText);
            Assert.Equal("Room id can not be blank.", Book(_UserId, 0, _Start).Error_value.ErrorText);
            // Between hours 11 and 12, room 3 is busy, so the filter for capacity 6 in building 1
            // answers only room 2.
            RoomFilterRequestViewModel _Filter = new RoomFilterRequestViewModel() { BuildingId = 1, Capacity = 6, StartDate = _Start + 3600, EndDate = _Start + 2 * 3600 };
            Assert.Equal(new long[] { 2 }, RoomIds(_BuildingBL.FilterRooms(_Filter, _UserId)));
            // From hour 14 to 15 no booking of room 3 remains, so it is offered again.
            _Filter.StartDate = _Start + 4 * 3600;
            _Filter.EndDate = _Start + 5 * 3600;
            Assert.Equal(new long[] { 2, 3 }, RoomIds(_BuildingBL.FilterRooms(_Filter, _UserId)));
        }

        [Fact]
        public void JoiningAWaitingListMailsTheRequestorAndTheSiteTeamTheirTemplates()
        {
            UserBasicInfoViewModel _User = TestData.SignUp("Wait" + Guid.NewGuid().ToString("N").Substring(0, 8));
            string _Description = "Evenings " + Guid.NewGuid().ToString("N");

            // The answer is the user's place on the room's list. The next joiner gets that place
            // plus one.
            int _Place = Join(_User.UserID, 5, _Description).Result_value;

            // The requestor's mail and the team's mail each carry their own subject and text,
            // filled with the user's name and the description.
            string _ToUser = TestData.LastMailTo(_User.UserName);
            Assert.Contains("Subject: You are on the waiting list", _ToUser);
            Assert.Contains("Hello " + _User.FirstName + " Pop,", _ToUser);
            string _ToTeam = TestData.LastMailTo("info@bandspace.example");
            Assert.Contains("staff.member@bandspace.example", _ToTeam);
            Assert.Contains("Subject: New waiting list request", _ToTeam);
            Assert.Contains("<p>" + _User.FirstName + " Pop joined the waiting list of Room 2.</p><p>" + _Description + "</p>", _ToTeam);
            Assert.Equal(_Place + 1, Join(TestData.NewUserId(), 5).Result_value);
            // A second join by the same user is refused.
            Assert.Equal("You are already on the waiting list of this room.", Join(_User.UserID, 5).Error_value.ErrorText);
            Assert.Equal("Room not found.", Join(_User.UserID, 99).Error_value.ErrorText);
            Assert.Equal("Room id can not be blank.", Join(_User.UserID, 0).Error_value.ErrorText);
        }

        [Fact]
        public void MyCalendarPagesMyComingBookingsSoonestFirst()
        {
            long _UserId = TestData.NewUserId();
            // Books eleven one-hour slots in reverse order, hour 10 down to hour 0. The listing
            // must then sort by start, not by insertion.
            for (int i = 10; i >= 0; i--)
            {
                Assert.Equal(1, Book(_UserId, 1, Day(_UserId) + i * 3600, 1).Result);
            }
            // This booking lies far before the user's day. The count of 11 below shows it is not
            // listed among the coming events.
            Assert.Equal(1, Book(_UserId, 1, 1000000000L + _UserId * 86400).Result);

            CommonPagingResultContainer<List<EventViewModel>> _First = Events(_UserId, EventType.Booking).Result_value;
            Assert.Equal(11, _First.LatestCount);
            // The first page holds ten events, soonest first. The eleventh, at hour 10, is alone
            // on page 2.
            Assert.Equal(Enumerable.Range(0, 10).Select(i => Day(_UserId) + i * 3600), _First.SearchResult.Select(e => e.StartDate));
            Assert.All(_First.SearchResult, e => Assert.Equal(((int)EventType.Booking, _UserId, "Room A"), (e.Type, e.EventUserId, e.Title)));
            Assert.Equal(Day(_UserId) + 10 * 3600, Events(_UserId, EventType.Booking, 2).Result_value.SearchResult.Single().StartDate);
            Assert.Empty(EventIds(TestData.NewUserId(), EventType.Booking));
        }

        [Fact]
        public void VisitsPerformancesAndLessonSeriesAreInTheirMembersCalendars()
        {
            long _Owner = TestData.NewUserId("Owner");
            long _Member = TestData.NewUserId("Member");
            long _Fan = TestData.NewUserId("Fan");
            // Midnight, in second counts, three whole days after now.
            long _Start = (DbHelper.Now() / 86400 + 3) * 86400;

            long _MeetingId = Visit(_Owner, _Member);
            long _BandId = new BandBL().AddBandDetail(new BandDetailViewModel() { CategoryId = 1, BandTitle = "Loud" }, _Owner, "ip").Result_value;
            // The member joins the band straight through BandMember, so the band's performance
            // reaches the member's calendar.
            DbHelper.Execute("INSERT INTO BandMember (BandId, UserId, CreatedOn) VALUES (@p0, @p1, @p2)", _BandId, _Member, DbHelper.Now());
            PlayBL _PlayBL = new PlayBL();
            long _PlayId = _PlayBL.AddPerformance(new PerformanceViewModel() { ModuleType = (int)ModuleTypes.Band, ModuleId = _BandId, Title = "Gig", DateRangeStart = _Start,
                DateRangeEnd = _Start + 86400, StartTime = _Start + 20 * 3600 }, _Owner).Result_value;
            MakePublishUnPublishRequest _Play = new MakePublishUnPublishRequest() { ModuleId = _PlayId };
            _PlayBL.MakePerformancePublishUnPublish(_Play, _Owner);
            // The fan is tied to the performance only through this interest.
            Assert.Equal(1, _PlayBL.AddUserInterest(new PerformanceInterestViewModel() { PlayId = _PlayId, InterestType = 1 }, _Fan).Result);
            LearnBL _LearnBL = new LearnBL();
            long _LessonId = _LearnBL.AddLesson(new CreateUpdateLessonViewModel() { LessonName = "Guitar", CategoryId = 1, LevelId = 1, SeriesDetail = new List<SeriesViewModel>()
                { new SeriesViewModel() { SeriesName = "Spring", StartDate = "03/01/2030", EndDate = "2030-04-30", TimingFrom = "18:00", TimingEnd = "19:30" } } }, _Owner).Result_value;
            long _SeriesId = _LearnBL.GetManangeLessonDetail(new ModuleIdRequestModel() { ModuleId = _LessonId }, _Owner).Result_value.SeriesDetail.Single().SeriesId;
            _LearnBL.MakeLessonPublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _LessonId }, _Owner);
            _LearnBL.MakeSeriesPublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _SeriesId }, _Owner);
            // The member asks to join and the owner approves with the returned join id. The fan
            // asks but is never approved.
            SeriesRequestViewModel _Ask = new SeriesRequestViewModel() { RequestType = PrivoRo.Models.Common.SeriesRequest.Join, LessonId = _LessonId, SeriesId = _SeriesId, StudentUserId = _Member };
            _Ask.StudentSeriesId = _LearnBL.SeriesRequest(_Ask, _Member).Result_value.UserJoinedSeriesId;
            _Ask.RequestType = PrivoRo.Models.Common.SeriesRequest.Approve;
            Assert.Equal(1, _LearnBL.SeriesRequest(_Ask, _Owner).Result);
            _LearnBL.SeriesRequest(new SeriesRequestViewModel() { RequestType = PrivoRo.Models.Common.SeriesRequest.Join, LessonId = _LessonId, SeriesId = _SeriesId, StudentUserId = _Fan }, _Fan);

            // Owner and member each see the meeting, the performance and the series once.
            foreach (long _UserId in new[] { _Owner, _Member })
            {
                Assert.Equal(new[] { _MeetingId }, EventIds(_UserId, EventType.VisitAppointment));
                Assert.Equal(new[] { _PlayId }, EventIds(_UserId, EventType.Performance));
                Assert.Equal(new[] { _SeriesId }, EventIds(_UserId, EventType.LessonSeries));
            }
            EventViewModel _Series = Events(_Member, EventType.LessonSeries).Result_value.SearchResult.Single();
            Assert.Equal((_Owner, "Spring", 1898553600L, 1903737600L), (_Series.EventUserId, _Series.Title, _Series.StartDate, _Series.EndDate));
            EventViewModel _Gig = Events(_Member, EventType.Performance).Result_value.SearchResult.Single();
            Assert.Equal((_Owner, "Gig", _Start, _Start + 86400), (_Gig.EventUserId, _Gig.Title, _Gig.StartDate, _Gig.EndDate));
            // The fan's interest puts the performance in the fan's calendar, but an unapproved
            // request does not add the series.
            Assert.Equal(new[] { _PlayId }, EventIds(_Fan, EventType.Performance));
            Assert.Empty(EventIds(_Fan, EventType.LessonSeries));
            // The second toggle unpublishes the performance, and it leaves the fan's calendar.
            _PlayBL.MakePerformancePublishUnPublish(_Play, _Owner);
            Assert.Empty(EventIds(_Fan, EventType.Performance));
        }

        [Fact]
        public void ADeclinedEventLeavesTheDecliningMembersCalendarOnly()
        {
            long _Owner = TestData.NewUserId("Owner");
            long _Visitor = TestData.NewUserId("Visitor");
            long _MeetingId = Visit(_Owner, _Visitor);
            int _Type = (int)EventType.VisitAppointment;

            // The visitor is the meeting's event user. So a decline naming the owner as event
            // user, or coming from a stranger, is not found.
            Assert.Equal("Event not found.", Decline(_Owner, _Type, _MeetingId, _Owner).Error_value.ErrorText);
            Assert.Equal("Event not found.", Decline(TestData.NewUserId(), _Type, _MeetingId, _Visitor).Error_value.ErrorText);
            // The owner declines the visitor's meeting. The answer lists the members left, here
            // only the visitor. The meeting leaves the owner's calendar but stays in the
            // visitor's.
            Assert.Equal(new[] { _Visitor }, Decline(_Owner, _Type, _MeetingId, _Visitor).Result_value.Select(m => m.UserId));
            Assert.Empty(EventIds(_Owner, EventType.VisitAppointment));
            Assert.Equal(new[] { _MeetingId }, EventIds(_Visitor, EventType.VisitAppointment));
            // A second decline no longer finds the event.
            Assert.Equal("Event not found.", Decline(_Owner, _Type, _MeetingId, _Visitor).Error_value.ErrorText);
            Assert.Equal("Event user id can not be blank.", Decline(_Visitor, _Type, _MeetingId, 0).Error_value.ErrorText);
            Assert.Equal("Event type not found.", Events(_Visitor, (EventType)9).Error_value.ErrorText);
            Assert.Equal("Type can not be blank.", Events(_Visitor, 0).Error_value.ErrorText);
        }
    }
}
