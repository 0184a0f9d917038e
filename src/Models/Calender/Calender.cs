namespace PrivoRo.Models.Calender
{
    /// <summary>
    /// A dated row another module keeps, of the kind Type (EventType): EventId is the row's id (BookingId, MeetingId,
    /// PlayId, SeriesId) and EventUserId the user who made it (booker, visitor, performance owner, teacher).
    /// </summary>
    public class EventViewModel
    {
        public int Type { get; set; }
        public long EventId { get; set; }
        public long EventUserId { get; set; }
        public string Title { get; set; }
        public long StartDate { get; set; }
        public long EndDate { get; set; }
    }

    public class EventMemberViewModel
    {
        public long UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    /// <summary>The events of the kind Type that end on the day of TodayDate (Unix seconds) or later.</summary>
    public class CalendarRequestViewModel
    {
        public long TodayDate { get; set; }
        public int Type { get; set; }
    }

    /// <summary>Names an event of the caller's calendar as the list gives it.</summary>
    public class DeclinedMessageViewModel
    {
        public int Type { get; set; }
        public long EventId { get; set; }
        public long EventUserId { get; set; }
    }

    public enum EventType
    {
        Booking = 1,
        VisitAppointment = 2,
        Performance = 3,
        LessonSeries = 4
    }
}
