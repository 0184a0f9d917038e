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
}
