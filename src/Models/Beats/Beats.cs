using PrivoRo.Models.Notification;
using System.Collections.Generic;

namespace PrivoRo.Models.Beats
{
    public class BeatsExchangeUserDetailViewModel
    {
        public long UserId { get; set; }
        public long UserCode { get; set; }
    }

    /// <summary>The filter of the redeem-beat lists of tracks and videos, which hold all of the caller's: it carries nothing.</summary>
    public class PromoteSongVideoRequestViewModel
    {
    }

    public class BeatsAndNotificationViewModel
    {
        public BeatsViewModel BeatsDetail { get; set; }
        public int AppUsersCount { get; set; }
        public NotificationCountViewModel NotificationDetail { get; set; }
        public List<RedeemBeatsMasterViewModel> RedeemBeatMaster { get; set; }
        public List<EarnBeatsMasterViewModel> EarnBeatMaster { get; set; }
    }

    public class BeatsViewModel
    {
        public float TotalBeats { get; set; }
        public float BeatsThisMonth { get; set; }
    }

    /// <summary>A way to spend beats: Beats is the price of promoting one item.</summary>
    public class RedeemBeatsMasterViewModel
    {
        public long RedeemBeatMasterId { get; set; }
        public string Title { get; set; }
        public float Beats { get; set; }
    }

    public class EarnBeatsMasterViewModel
    {
        public long EarnBeatMasterId { get; set; }
        public string Title { get; set; }
        public float Beats { get; set; }
    }

    /// <summary>
    /// A passbook row. BeatType 1 earned, 2 spent; Title is the earn or redeem master's; ModuleType and ModuleId the
    /// promoted item; OtherUserId the payer or payee of beats paid between users.
    /// </summary>
    public class BeatsPassbookViewModel
    {
        public long TransactionId { get; set; }
        public int BeatType { get; set; }
        public float Beats { get; set; }
        public string Title { get; set; }
        public int ModuleType { get; set; }
        public long ModuleId { get; set; }
        public long OtherUserId { get; set; }
        public long CreatedOn { get; set; }
    }

    public class RedeemBeatRequestModel
    {
        public long RedeemBeatMasterId { get; set; }
        public List<ItemToPromoteViewModel> ItemToPromote { get; set; }
    }

    /// <summary>ModuleType in the CMModules numbering (Band to Read), or 10 a SoundCloud track, 11 a YouTube video.</summary>
    public class ItemToPromoteViewModel
    {
        public long ModuleId { get; set; }
        public int ModuleType { get; set; }
    }

    public class BeatsExchangeViewModel
    {
        public long UserId { get; set; }
        public float Beats { get; set; }
    }
}
