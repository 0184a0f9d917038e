using PrivoRo.Models.Common;
using System.Collections.Generic;

namespace PrivoRo.Models.Space
{
    /// <summary>
    /// A space with its owner (UserId) and the owner's address it is at. RentDetail is filled in a detail only;
    /// ScheduleDate and the visitor's EmailAddress and PhoneNumber only in the detail opened from a meeting.
    /// </summary>
    public class AdvancedSpaceViewModel
    {
        public long SpaceId { get; set; }
        public long UserId { get; set; }
        public long LocationId { get; set; }
        public string Title { get; set; }
        public bool IsPublished { get; set; }
        public string City { get; set; }
        public string Street { get; set; }
        public double Latitude { get; set; }
        public double Logitude { get; set; }
        public List<SpaceRentDetailViewModel> RentDetail { get; set; }
        public long ScheduleDate { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
    }

    /// <summary>
    /// Spaces nearest to UserLocation come first (an empty location keeps the newest first); SearchText is the
    /// supplier's name the filtered list looks for.
    /// </summary>
    public class SpaceFilterViewModel
    {
        public GeoLocation UserLocation { get; set; }
        public string SearchText { get; set; }
    }

    /// <summary>LocationId is one of the owner's addresses (UserLocation); RentDetail holds the 16 rents in their order.</summary>
    public class SpaceViewModel
    {
        public long SpaceId { get; set; }
        public long LocationId { get; set; }
        public string Title { get; set; }
        public List<SpaceRentDetailViewModel> RentDetail { get; set; }
    }

    public class SpaceRentDetailViewModel
    {
        public float Rent { get; set; }
        public long CurrencyId { get; set; }
        public Money Price { get; set; }
    }

    /// <summary>EmailContactId and PhoneContactId are the visitor's own contacts (UserContact).</summary>
    public class CreateSpaceScheduleMeetingViewModel
    {
        public long SpaceId { get; set; }
        public string SpaceTitle { get; set; }
        public long ScheduleDate { get; set; }
        public long EmailContactId { get; set; }
        public long PhoneContactId { get; set; }
    }

    public class ScheduleMeetingRequestViewModel
    {
        public long SpaceId { get; set; }
        public long SelectedDate { get; set; }
    }
}
