using PrivoRo.Models.Calender;
using PrivoRo.Models.Common;
using PrivoRo.Models.Learn;
using PrivoRo.Models.Play;
using System.Collections.Generic;

namespace PrivoRo.DataAccessLayer.Calender
{
    /// <summary>
    /// A user's calendar: the dated rows other modules keep, Type (EventType) choosing the kind. The members of an event are
    /// a booking's booker; a visit appointment's visitor and the space's owner; a performance's owner, its band's members
    /// and, while it is published, the users interested in it; a lesson series' teacher and, while it is published, its
    /// approved students. A member who declines an event (EventDecline) leaves its members and so their calendar.
    /// </summary>
    public class EventDAL
    {
        /// <summary>Per kind: the events (EventId, EventUserId, Title, StartDate, EndDate).</summary>
        private static readonly Dictionary<int, string> Events = new Dictionary<int, string>()
        {
            { (int)EventType.Booking, "SELECT b.BookingId AS EventId, b.UserId AS EventUserId, r.RoomName AS Title, b.StartDate, b.EndDate FROM Booking b JOIN Room r ON r.RoomId = b.RoomId" },
            { (int)EventType.VisitAppointment, "SELECT m.MeetingId AS EventId, m.UserId AS EventUserId, s.Title, m.ScheduleDate AS StartDate, m.ScheduleDate + 3600 AS EndDate "
                + "FROM SpaceMeeting m JOIN Space s ON s.SpaceId = m.SpaceId" },
            { (int)EventType.Performance, "SELECT PlayId AS EventId, UserId AS EventUserId, Title, DateRangeStart AS StartDate, DateRangeEnd AS EndDate FROM Performance" },
            { (int)EventType.LessonSeries, "SELECT s.SeriesId AS EventId, l.UserId AS EventUserId, s.SeriesName AS Title, unixepoch(s.StartDate) AS StartDate, unixepoch(s.EndDate) AS EndDate "
                + "FROM LessonSeries s JOIN Lesson l ON l.LessonId = s.LessonId" }
        };

        /// <summary>Per kind: the members (EventId, UserId), declined or not.</summary>
        private static readonly Dictionary<int, string> Members = new Dictionary<int, string>()
        {
            { (int)EventType.Booking, "SELECT BookingId AS EventId, UserId FROM Booking" },
            { (int)EventType.VisitAppointment, "SELECT MeetingId AS EventId, UserId FROM SpaceMeeting UNION SELECT m.MeetingId, s.UserId FROM SpaceMeeting m JOIN Space s ON s.SpaceId = m.SpaceId" },
            { (int)EventType.Performance, "SELECT PlayId AS EventId, UserId FROM Performance UNION SELECT p.PlayId, m.UserId FROM Performance p JOIN BandMember m ON m.BandId = p.ModuleId "
                + "WHERE p.ModuleType = " + (int)ModuleTypes.Band + " UNION SELECT i.PlayId, i.UserId FROM PerformanceInterest i JOIN Performance p ON p.PlayId = i.PlayId WHERE p.IsPublished = 1" },
            { (int)EventType.LessonSeries, "SELECT s.SeriesId AS EventId, l.UserId FROM LessonSeries s JOIN Lesson l ON l.LessonId = s.LessonId UNION SELECT j.SeriesId, j.StudentUserId "
                + "FROM SeriesStudent j JOIN LessonSeries s ON s.SeriesId = j.SeriesId WHERE s.IsPublished = 1 AND j.Status = " + (int)SeriesStudentRequestStatus.Approved }
        };

        public EventDAL()
        {
        }

        /// <summary>The events of kind Filter.Type the caller is a member of that end on the day of Filter.TodayDate or later, soonest first.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<EventViewModel>>> GetMyEventList(CommonPagingFilterRequest<CalendarRequestViewModel> _Request, long UserId)
        {
            if (!Events.ContainsKey(_Request.Filter.Type))
            {
                return DbHelper.Refused<CommonPagingResultContainer<List<EventViewModel>>>("Event type not found.");
            }
            return DbHelper.Success(DbHelper.Page<EventViewModel>("SELECT @p1 AS Type, e.* FROM (" + Events[_Request.Filter.Type] + ") e WHERE e.EndDate >= @p2 AND @p0 IN ("
                + ActiveMembers(_Request.Filter.Type, "e.EventId") + ") ORDER BY e.StartDate, e.EventId",
                _Request.PageIndex, UserId, _Request.Filter.Type, _Request.Filter.TodayDate / 86400 * 86400));
        }

        /// <summary>
        /// The caller, a member of the event EventId of kind Type made by EventUserId, declines it; EventId (out) is then
        /// that event's user, to be told, and Result_value the members left.
        /// </summary>
        public CommonServiceResponse<List<EventMemberViewModel>> DeclineEvent(DeclinedMessageViewModel _Request, long UserId, out long EventId)
        {
            EventId = 0;
            if (!Events.ContainsKey(_Request.Type))
            {
                return DbHelper.Refused<List<EventMemberViewModel>>("Event type not found.");
            }
            if (DbHelper.Execute("INSERT INTO EventDecline (Type, EventId, UserId, CreatedOn) SELECT @p1, @p2, @p0, @p4 WHERE @p0 IN (" + ActiveMembers(_Request.Type, "@p2") + ") "
                + "AND EXISTS (SELECT 1 FROM (" + Events[_Request.Type] + ") e WHERE e.EventId = @p2 AND e.EventUserId = @p3)",
                UserId, _Request.Type, _Request.EventId, _Request.EventUserId, DbHelper.Now()) == 0)
            {
                return DbHelper.Refused<List<EventMemberViewModel>>("Event not found.");
            }
            EventId = _Request.EventUserId;
            return DbHelper.Success(DbHelper.Query<EventMemberViewModel>("SELECT UserId, FirstName, LastName FROM Users WHERE UserId IN (" + ActiveMembers(_Request.Type, "@p2") + ") ORDER BY UserId",
                UserId, _Request.Type, _Request.EventId));
        }

        /// <summary>The user ids of the members of event Event (a column or parameter) of kind Type (bound as @p1) who have not declined it.</summary>
        private static string ActiveMembers(int Type, string Event)
        {
            return "SELECT m.UserId FROM (" + Members[Type] + ") m WHERE m.EventId = " + Event
                + " AND NOT EXISTS (SELECT 1 FROM EventDecline d WHERE d.Type = @p1 AND d.EventId = m.EventId AND d.UserId = m.UserId)";
        }
    }
}
