namespace PrivoRo.Models.BandBox
{
    /// <summary>A room of a BandBox building; Rent is the price of an hour in CurrencyId.</summary>
    public class RoomViewModel
    {
        public long RoomId { get; set; }
        public long BuildingId { get; set; }
        public string RoomName { get; set; }
        public int Capacity { get; set; }
        public float Rent { get; set; }
        public long CurrencyId { get; set; }
    }

    /// <summary>
    /// The rooms of BuildingId (0 = every building) for at least Capacity people that no booking holds between StartDate
    /// and EndDate (Unix seconds; both 0 = at any time).
    /// </summary>
    public class RoomFilterRequestViewModel
    {
        public long BuildingId { get; set; }
        public int Capacity { get; set; }
        public long StartDate { get; set; }
        public long EndDate { get; set; }
    }

    /// <summary>A booking of the user's; Amount is the room's rent for its hours, and IsPaid stays false until the payment site marks it.</summary>
    public class MyRoomViewModel
    {
        public long BookingId { get; set; }
        public long RoomId { get; set; }
        public string RoomName { get; set; }
        public long StartDate { get; set; }
        public long EndDate { get; set; }
        public float Amount { get; set; }
        public long CurrencyId { get; set; }
        public bool IsPaid { get; set; }
    }

    public class BuildingViewModel
    {
        public long BuildingId { get; set; }
        public string BuildingName { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string AboutUsLink { get; set; }
        public string TermAndPrivacyLink { get; set; }
        public string LicenceAgreementLink { get; set; }
        public string ShareTitle { get; set; }
        public string ShareMessage { get; set; }
        public string AcceptAgreementLink { get; set; }
        public string BookingCancelPolicyLink { get; set; }
    }

    public class JoinBandBoxWaitingListRequestViewModel
    {
        public long RoomId { get; set; }
        public string Description { get; set; }
    }
}
