/*
 * Shared shapes used across modules: a generic response that pairs a result code with a value and
 * an error, a paging request and the page it returns, references to a module's item, money and
 * location values, and the enums for modules, result codes, notifications, devices and series
 * actions.
 */
namespace PrivoRo.Models.Common
{
    public class CommonServiceResponse<T>
    {
        /// <summary>
        /// An int rather than ServiceResult, so compare it to the enum by casting; a code of 101,
        /// for example, matches Exception.
        /// </summary>
        public int Result { get; set; }
        public T Result_value { get; set; }
        public CommonCustomError Error_value { get; set; }
    }

    public class CommonCustomError
    {
        public int ErrorCode { get; set; }
        public string ErrorText { get; set; }
    }

    /// <summary>
    /// Generic over the filter type T, so each list brings its own filter shape next to the page
    /// number.
    /// </summary>
    public class CommonPagingFilterRequest<T>
    {
        public int PageIndex { get; set; }
        public T Filter { get; set; }
    }

    /// <summary>
    /// One page of a list: the page asked for and, in LatestCount, the count of all matching rows.
    /// </summary>
    public class CommonPagingResultContainer<T>
    {
        public T SearchResult { get; set; }
        public int PageIndex { get; set; }
        public int LatestCount { get; set; }
    }

    public class ModuleIdRequestModel
    {
        public long ModuleId { get; set; }
        /// <summary>
        /// Says which kind of item ModuleId names; when left unset it reads as None (0).
        /// </summary>
        public CMModules Module { get; set; }
        public long SubModuleId { get; set; }
        public string AlbumCode { get; set; }
    }

    public class MakePublishUnPublishRequest
    {
        public long ModuleId { get; set; }
        public CMModules Module { get; set; }
    }

    public class GeoLocation
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Money
    {
        public float Amount { get; set; }
        /// <summary>
        /// A currency id, like the CurrencyId fields of rooms and bookings, not a currency code.
        /// </summary>
        public long Currency { get; set; }
    }

    public enum CMModules
    {
        None = 0,
        ArtistLuteSponsored = 1,
        Band = 2,
        Learn = 3,
        Record = 4,
        Discuss = 5,
        Play = 6,
        Space = 7,
        ForSale = 8,
        Read = 9
    }

    public enum ServiceResult
    {
        Failure = 0,
        Success = 1,
        /// <summary>
        /// Exception and Validation sit at 101 and 102, away from the 0 and 1 of Failure and
        /// Success.
        /// </summary>
        Exception = 101,
        Validation = 102
    }

    public enum NotificationType
    {
        Performance_Interest_Added = 1,
        VisitAppointmentCreated = 2
    }

    public enum DeviceType
    {
        Android = 1,
        iOS = 2
    }

    /// <summary>
    /// No member has the value 0, so an unset request names no action.
    /// </summary>
    public enum SeriesRequest
    {
        Join = 1,
        Leave = 2,
        Reinstate = 3,
        Approve = 4,
        Completion = 5
    }
}
