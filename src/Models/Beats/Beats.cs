namespace PrivoRo.Models.Beats
{
    public class BeatsExchangeUserDetailViewModel
    {
        public long UserId { get; set; }
        public long UserCode { get; set; }
    }
}
