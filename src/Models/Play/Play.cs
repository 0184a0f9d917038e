using PrivoRo.Models.Common;
using System.Collections.Generic;

namespace PrivoRo.Models.Play
{
    /// <summary>
    /// A performance with its owner (UserId); a band's when ModuleType is Band (ModuleId is the BandId). Dates and
    /// StartTime are Unix seconds. InterestCount counts the users interested; InterestType is the caller's (0 = none).
    /// </summary>
    public class AdvancedPerformanceViewModel
    {
        public long PlayId { get; set; }
        public long UserId { get; set; }
        public int ModuleType { get; set; }
        public long ModuleId { get; set; }
        public string Title { get; set; }
        public long DateRangeStart { get; set; }
        public long DateRangeEnd { get; set; }
        public long StartTime { get; set; }
        public bool IsPublished { get; set; }
        public int InterestCount { get; set; }
        public int InterestType { get; set; }
    }

    /// <summary>A page of the coming published performances, and the coming ones the caller is interested in.</summary>
    public class ListPerformanceDetailViewModel
    {
        public CommonPagingResultContainer<List<AdvancedPerformanceViewModel>> PerformanceList { get; set; }
        public List<AdvancedPerformanceViewModel> InterestedList { get; set; }
    }

    /// <summary>ArtistId is the user id of an artist: the performances they own and those of the bands they are a member of.</summary>
    public class PlayRequestViewModel
    {
        public long ArtistId { get; set; }
        public string SearchText { get; set; }
    }

    public class PerformanceViewModel
    {
        public long PlayId { get; set; }
        public int ModuleType { get; set; }
        public long? ModuleId { get; set; }
        public string Title { get; set; }
        public long DateRangeStart { get; set; }
        public long DateRangeEnd { get; set; }
        public long StartTime { get; set; }
    }

    public class PerformanceInterestViewModel
    {
        public long PlayId { get; set; }
        public int InterestType { get; set; }
    }

    public enum ModuleTypes
    {
        Band = 1
    }
}
