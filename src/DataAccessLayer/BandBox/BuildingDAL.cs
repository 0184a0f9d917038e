/*
 * Reads buildings and rooms with parameterised SQL through DbHelper. The room-overlap test is kept
 * as shared SQL text, so BookingDAL's insert applies the same rule as the free-room filter here.
 */
using PrivoRo.Models.BandBox;
using PrivoRo.Models.Common;
using System.Collections.Generic;

namespace PrivoRo.DataAccessLayer.BandBox
{
    /// <summary>The BandBox buildings and their rooms (lookup lists).</summary>
    public class BuildingDAL
    {
        private const string RoomColumns = "SELECT r.RoomId, r.BuildingId, r.RoomName, r.Capacity, r.Rent, r.CurrencyId FROM Room r ";
        /// <summary>The condition that a booking holds room r at some time between @p2 and @p3.</summary>
        internal const string RoomBookedP2P3 = "EXISTS (SELECT 1 FROM Booking b WHERE b.RoomId = r.RoomId AND b.StartDate < @p3 AND b.EndDate > @p2)";

        public BuildingDAL()
        {
        }

        public CommonServiceResponse<List<RoomViewModel>> BuildingRoomList(int BuildingId, long UserId)
        {
            return DbHelper.Success(DbHelper.Query<RoomViewModel>(RoomColumns + "WHERE r.BuildingId = @p0 ORDER BY r.RoomId", BuildingId));
        }

        public CommonServiceResponse<BuildingViewModel> BuildingDetail(int BuildingId)
        {
            return DbHelper.Found(DbHelper.Single<BuildingViewModel>("SELECT BuildingId, BuildingName, Street, City FROM Building WHERE BuildingId = @p0", BuildingId),
                "Building not found.");
        }

        /// <summary>All rooms when there is no request.</summary>
        public CommonServiceResponse<List<RoomViewModel>> FilterRooms(RoomFilterRequestViewModel _Request, long UserId)
        {
            // A null request is replaced with a new default one, so the property reads below
            // cannot throw.
            _Request = _Request ?? new RoomFilterRequestViewModel();
            // A BuildingId of 0 turns off the building filter. Bookings overlap when one starts
            // before the other ends: a 10:00 to 12:00 booking hides the room for 11:00 to 13:00,
            // but not for 12:00 to 14:00, because its end is not after 12:00.
            return DbHelper.Success(DbHelper.Query<RoomViewModel>(RoomColumns + "WHERE (@p0 = 0 OR r.BuildingId = @p0) AND r.Capacity >= @p1 AND NOT " + RoomBookedP2P3
                + " ORDER BY r.RoomId", _Request.BuildingId, _Request.Capacity, _Request.StartDate, _Request.EndDate));
        }
    }
}
