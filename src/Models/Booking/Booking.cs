namespace PrivoRo.Models.Booking
{
    /// <summary>RoomId is a room of BuildingId, booked from StartDate to EndDate (Unix seconds).</summary>
    public class BookingViewModel
    {
        public long BuildingId { get; set; }
        public long RoomId { get; set; }
        public long StartDate { get; set; }
        public long EndDate { get; set; }
    }

    public class BandBoxInvoiceListRequestViewModel
    {
        public int PageIndex { get; set; }
    }
}
