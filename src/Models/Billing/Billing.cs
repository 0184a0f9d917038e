namespace PrivoRo.Models.Billing
{
    /// <summary>The bill of a room booking: the room's rent for its hours, issued when it was booked (CreatedOn).</summary>
    public class MySpaceInvoiceViewModel
    {
        public long BookingId { get; set; }
        public string BuildingName { get; set; }
        public string RoomName { get; set; }
        public long StartDate { get; set; }
        public long EndDate { get; set; }
        public float Amount { get; set; }
        public long CurrencyId { get; set; }
        public bool IsPaid { get; set; }
        public long CreatedOn { get; set; }
    }
}
