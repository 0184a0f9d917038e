using PrivoRo.Models.Common;
using System.Collections.Generic;

namespace PrivoRo.Models.Patronage
{
    /// <summary>
    /// The artist profile of a band as the caller sees it: IsFollowing, IsMember and MemberRequestStatus (0 none,
    /// 1 pending, 2 accepted, 3 declined) are the caller's; DonationPlans is filled in the detail only.
    /// </summary>
    public class ArtistProfileViewModel
    {
        public long ArtistProfileId { get; set; }
        public long BandId { get; set; }
        public string BandTitle { get; set; }
        public long UserId { get; set; }
        public string Description { get; set; }
        public string ImageURL { get; set; }
        public string BannerURL { get; set; }
        public bool IsPublished { get; set; }
        public bool DonationEnabled { get; set; }
        public bool MessageEnabled { get; set; }
        public bool MemberRequestEnabled { get; set; }
        public bool IsFollowing { get; set; }
        public bool IsMember { get; set; }
        public int MemberRequestStatus { get; set; }
        public List<DonationPlanViewModel> DonationPlans { get; set; }
    }

    public class CreateArtistProfileViewModel
    {
        public long BandId { get; set; }
        public string Description { get; set; }
    }

    /// <summary>A patron's subscription to a plan; Status 1 is pending.</summary>
    public class PatronViewModel
    {
        public long UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public long DonationPlanId { get; set; }
        public string Title { get; set; }
        public long StartDate { get; set; }
        public long EndDate { get; set; }
        public int Status { get; set; }
    }

    public class ArtistProfileFeatureSettings
    {
        public long ArtistProfileId { get; set; }
        public bool DonationEnabled { get; set; }
        public bool MessageEnabled { get; set; }
        public bool MemberRequestEnabled { get; set; }
    }

    public class ArtistFollowUnFollowViewModel
    {
        public long ArtistProfileId { get; set; }
    }

    public class ArtistMessageWindowViewModel
    {
        public long ArtistProfileId { get; set; }
        public long ArtistUserId { get; set; }
    }

    public class DonationPlanViewModel
    {
        public long DonationPlanId { get; set; }
        public long ArtistProfileId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public int MinMonthSupport { get; set; }
        public float LutePerMonth { get; set; }
        public float AmountPerMonth { get; set; }
    }

    /// <summary>A subscription to donation plan ModuleId from StartDate to EndDate.</summary>
    public class BookArtistDonationViewModel
    {
        public CMModules Module { get; set; }
        public long ModuleId { get; set; }
        public long StartDate { get; set; }
        public long EndDate { get; set; }
    }

    /// <summary>
    /// A request to join the band of artist profile ArtistId; in an answer, MemberUserId is the user who asked and
    /// IsAccepted the owner's answer.
    /// </summary>
    public class ArtistBandMemberViewModel
    {
        public long ArtistId { get; set; }
        public string Skills { get; set; }
        public string Description { get; set; }
        public long BandMemberSince { get; set; }
        public long MemberUserId { get; set; }
        public bool IsAccepted { get; set; }
    }
}
