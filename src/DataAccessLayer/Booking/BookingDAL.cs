using PrivoRo.DataAccessLayer.BandBox;
using PrivoRo.Models.BandBox;
using PrivoRo.Models.Billing;
using PrivoRo.Models.Booking;
using PrivoRo.Models.Common;
using System.Collections.Generic;

namespace PrivoRo.DataAccessLayer.Booking
{
    /// <summary>Room bookings, one at a time in a room, and the rooms' waiting lists. A booking's invoice is the booking itself.</summary>
    public class BookingDAL
    {
        private const string BookingTables = " FROM Booking b JOIN Room r ON r.RoomId = b.RoomId ";

        public BookingDAL()
        {
        }

        /// <summary>Stores the booking unpaid, at the room's rent for its hours; Result_value is the BookingId, the booking code.</summary>
        public CommonServiceResponse<string> AddBooking(BookingViewModel _Request, long UserId)
        {
            long _BookingId = DbHelper.Scalar<long>("INSERT INTO Booking (UserId, RoomId, StartDate, EndDate, Amount, CurrencyId, CreatedOn) "
                + "SELECT @p0, r.RoomId, @p2, @p3, r.Rent * (@p3 - @p2) / 3600.0, r.CurrencyId, @p5 FROM Room r WHERE r.RoomId = @p1 AND r.BuildingId = @p4 AND NOT "
                + BuildingDAL.RoomBookedP2P3 + " RETURNING BookingId",
                UserId, _Request.RoomId, _Request.StartDate, _Request.EndDate, _Request.BuildingId, DbHelper.Now());
            if (_BookingId == 0)
            {
                bool _RoomFound = DbHelper.Scalar<long>("SELECT COUNT(*) FROM Room WHERE RoomId = @p0 AND BuildingId = @p1", _Request.RoomId, _Request.BuildingId) > 0;
                return DbHelper.Refused<string>(_RoomFound ? "The room is already booked at this time." : "Room not found.");
            }
            return DbHelper.Success(_BookingId.ToString());
        }

        /// <summary>
        /// Puts the caller on the room's waiting list once; Result_value is the caller's place in it (1 = first). The outs
        /// are the caller's e-mail address (the primary e-mail contact, else an e-mail account's user name) and full name,
        /// and the room's name.
        /// </summary>
        public CommonServiceResponse<int> JoinWaitingList(JoinBandBoxWaitingListRequestViewModel _Request, long UserId, out string _emailTo, out string FullName, out string BandBox)
        {
            _emailTo = null;
            FullName = null;
            BandBox = DbHelper.Scalar<string>("SELECT RoomName FROM Room WHERE RoomId = @p0", _Request.RoomId);
            if (BandBox == null)
            {
                return DbHelper.Refused<int>("Room not found.");
            }
            long _WaitingId = DbHelper.Scalar<long>("INSERT OR IGNORE INTO RoomWaitingList (RoomId, UserId, Description, CreatedOn) VALUES (@p0, @p1, @p2, @p3) RETURNING WaitingId",
                _Request.RoomId, UserId, _Request.Description, DbHelper.Now());
            if (_WaitingId == 0)
            {
                return DbHelper.Refused<int>("You are already on the waiting list of this room.");
            }
            _emailTo = DbHelper.Scalar<string>("SELECT COALESCE((SELECT EmailAddress FROM UserContact WHERE UserId = u.UserId AND ContactType = 1 AND IsPrimary = 1), "
                + "CASE WHEN u.AccountType = 1 THEN u.UserName END) FROM Users u WHERE u.UserId = @p0", UserId);
            FullName = DbHelper.Scalar<string>("SELECT TRIM(IFNULL(FirstName, '') || ' ' || IFNULL(LastName, '')) FROM Users WHERE UserId = @p0", UserId);
            return DbHelper.Success(DbHelper.Scalar<int>("SELECT COUNT(*) FROM RoomWaitingList WHERE RoomId = @p0 AND WaitingId <= @p1", _Request.RoomId, _WaitingId));
        }

        /// <summary>The caller's bookings of rooms in the building, soonest first.</summary>
        public CommonServiceResponse<List<MyRoomViewModel>> MyBookingList(int BuildingId, long UserId)
        {
            return DbHelper.Success(DbHelper.Query<MyRoomViewModel>("SELECT b.BookingId, b.RoomId, r.RoomName, b.StartDate, b.EndDate, b.Amount, b.CurrencyId, b.IsPaid" + BookingTables
                + "WHERE b.UserId = @p0 AND r.BuildingId = @p1 ORDER BY b.StartDate, b.BookingId", UserId, BuildingId));
        }

        /// <summary>The invoices of all of the caller's bookings, latest first; page 1 when there is no request.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<MySpaceInvoiceViewModel>>> GetBandBoxInvoiceList(BandBoxInvoiceListRequestViewModel _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<MySpaceInvoiceViewModel>("SELECT b.BookingId, g.BuildingName, r.RoomName, b.StartDate, b.EndDate, b.Amount, b.CurrencyId, b.IsPaid, b.CreatedOn"
                + BookingTables + "JOIN Building g ON g.BuildingId = r.BuildingId WHERE b.UserId = @p0 ORDER BY b.BookingId DESC", _Request == null ? 1 : _Request.PageIndex, UserId));
        }
    }
}
