/*
 * Reads and writes spaces, their ordered rents, favourites and hour-long visit bookings through
 * DbHelper, and wraps each outcome in a CommonServiceResponse. Queries are assembled from the
 * shared fragments SpaceColumns, SpaceTables and VisibleToP1, and the arguments after the SQL text
 * fill @p0, @p1 and onward in order (for Page, after the page index). Methods that act for a
 * caller first check access through SpaceOwner or IsOwnLocation, and only then read or write.
 * Scheduling treats Unix seconds as whole hours: BookedHours reads taken hours, FreeHours filters
 * a window by visiting hours, the present time and bookings, and the meeting methods build on
 * both.
 */
using PrivoRo.Models.Common;
using PrivoRo.Models.Space;
using System.Collections.Generic;
using System.Linq;

namespace PrivoRo.DataAccessLayer.Space
{
    /// <summary>
    /// Spaces with their rents, favourites and visit appointments. Others see a space once it is published, its owner
    /// always. Visits are booked by the hour, at 9:00 to 20:00 UTC; a booked hour is not offered again.
    /// </summary>
    public class SpaceDAL
    {
        /// <summary>
        /// Every space query starts with these columns followed by SpaceTables; Logitude is the
        /// column name as it stands.
        /// </summary>
        private const string SpaceColumns = "SELECT s.SpaceId, s.UserId, s.LocationId, s.Title, s.IsPublished, l.City, l.Street, l.Latitude, l.Logitude";
        /// <summary>
        /// The LEFT JOIN keeps a space whose location row is missing, with its City, Street and
        /// coordinates left null.
        /// </summary>
        private const string SpaceTables = " FROM Space s LEFT JOIN UserLocation l ON l.LocationId = s.LocationId ";
        private const string VisibleToP1 = "(s.IsPublished = 1 OR s.UserId = @p1)";
        /// <summary>
        /// FirstVisitHour and LastVisitHour are both inclusive in FreeHours, so each UTC day offers
        /// 12 hourly slots, 9 through 20.
        /// </summary>
        private const int FirstVisitHour = 9;
        private const int LastVisitHour = 20;
        /// <summary>
        /// Upper bound on how many free hours GetSuggestedDateTimeForMeeting returns.
        /// </summary>
        private const int SuggestedCount = 5;

        public SpaceDAL()
        {
        }

        public CommonServiceResponse<AdvancedSpaceViewModel> GetLastVisitSpaceDetail(ModuleIdRequestModel _Request, long UserId)
        {
            // Single yields null when the id is unknown or the space is unpublished and not the
            // caller's; WithRentDetail then turns that null into the not-found response.
            return WithRentDetail(DbHelper.Single<AdvancedSpaceViewModel>(SpaceColumns + SpaceTables + "WHERE s.SpaceId = @p0 AND " + VisibleToP1, _Request.ModuleId, UserId),
                "Space not found.");
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>> GetFindSpaceList(CommonPagingFilterRequest<SpaceFilterViewModel> _Request, long UserId)
        {
            // The empty name makes the LIKE pattern "%%", which matches every owner name, so every
            // published space is listed; UserId is not used.
            return FindSpaces(_Request, string.Empty);
        }

        /// <summary>Published spaces whose supplier's name holds Filter.SearchText.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>> GetFindSpaceListByFilter(CommonPagingFilterRequest<SpaceFilterViewModel> _Request, long UserId)
        {
            // A null SearchText concatenates as empty in C#, so it lists the same spaces as
            // GetFindSpaceList.
            return FindSpaces(_Request, _Request.Filter.SearchText);
        }

        /// <summary>Result_value is the favourite row id, the same when the space is added again.</summary>
        public CommonServiceResponse<long> AddSpaceToFavouriteList(ModuleIdRequestModel _Request, long UserId, string IPAddress)
        {
            // The caller may only favourite a space they can see; SpaceOwner returns 0 for unknown
            // ids and for others' unpublished spaces.
            if (SpaceOwner(_Request.ModuleId, UserId) == 0)
            {
                return DbHelper.Refused<long>("Space not found.");
            }
            // The ON CONFLICT target needs a unique key on (SpaceId, UserId); adding again only
            // refreshes IPAddress, keeps CreatedOn and the row, and RETURNING hands back the
            // existing FavouriteId.
            return DbHelper.Success(DbHelper.Scalar<long>("INSERT INTO SpaceFavourite (SpaceId, UserId, IPAddress, CreatedOn) VALUES (@p0, @p1, @p2, @p3) "
                + "ON CONFLICT (SpaceId, UserId) DO UPDATE SET IPAddress = excluded.IPAddress RETURNING FavouriteId", _Request.ModuleId, UserId, IPAddress, DbHelper.Now()));
        }

        public CommonServiceResponse<bool> RemoveSpaceFromFavouriteList(ModuleIdRequestModel _Request, long UserId, string IPAddress)
        {
            // Changed turns zero deleted rows into a refusal; visibility is not checked, so a
            // favourite can be removed after its space is unpublished.
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM SpaceFavourite WHERE SpaceId = @p0 AND UserId = @p1", _Request.ModuleId, UserId),
                "Space is not in the favourite list.");
        }

        /// <summary>All of the caller's spaces whose title holds Filter.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>> GetUserSpaceList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            // Filter is wrapped in % for a substring match, so % or _ typed in Filter act as LIKE
            // wildcards; newest spaces come first by SpaceId.
            return DbHelper.Success(DbHelper.Page<AdvancedSpaceViewModel>(SpaceColumns + SpaceTables + "WHERE s.UserId = @p0 AND s.Title LIKE @p1 ORDER BY s.SpaceId DESC",
                _Request.PageIndex, UserId, "%" + _Request.Filter + "%"));
        }

        public CommonServiceResponse<long> AddSpace(SpaceViewModel _Request, long UserId, string IPAddress)
        {
            // The location must be one of the caller's own; another user's LocationId is refused
            // before anything is written.
            if (!IsOwnLocation(_Request.LocationId, UserId))
            {
                return DbHelper.Refused<long>("Location not found.");
            }
            // The insert runs first because SaveRentDetail needs the new SpaceId.
            long _SpaceId = DbHelper.Scalar<long>("INSERT INTO Space (UserId, LocationId, Title, IPAddress, CreatedOn) VALUES (@p0, @p1, @p2, @p3, @p4) RETURNING SpaceId",
                UserId, _Request.LocationId, _Request.Title, IPAddress, DbHelper.Now());
            SaveRentDetail(_SpaceId, _Request.RentDetail);
            return DbHelper.Success(_SpaceId);
        }

        public CommonServiceResponse<bool> UpdateSpace(SpaceViewModel _Request, long UserId)
        {
            if (!IsOwnLocation(_Request.LocationId, UserId))
            {
                return DbHelper.Refused<bool>("Location not found.");
            }
            // The UserId condition limits the update to the owner; a foreign or unknown SpaceId
            // changes no row and is refused.
            CommonServiceResponse<bool> _Response = DbHelper.Changed(DbHelper.Execute("UPDATE Space SET LocationId = @p2, Title = @p3 WHERE SpaceId = @p0 AND UserId = @p1",
                _Request.SpaceId, UserId, _Request.LocationId, _Request.Title), "Space not found.");
            // Rents are rewritten only when the space row itself was updated, so a refused caller
            // cannot replace another owner's rents.
            if (_Response.Result == (int)ServiceResult.Success)
            {
                SaveRentDetail(_Request.SpaceId, _Request.RentDetail);
            }
            return _Response;
        }

        /// <summary>The space goes with its rents, favourites and meetings (trigger SpaceDeleted).</summary>
        public CommonServiceResponse<bool> DeleteSpace(ModuleIdRequestModel _Request, long UserId)
        {
            // Only the owner's row matches; zero deleted rows gives the not-found refusal.
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM Space WHERE SpaceId = @p0 AND UserId = @p1", _Request.ModuleId, UserId), "Space not found.");
        }

        public CommonServiceResponse<bool> MakeSpacePublishUnPublish(MakePublishUnPublishRequest _Request, long UserId)
        {
            // 1 - IsPublished flips 0 to 1 and 1 to 0; the request names no target state, so
            // repeated calls alternate.
            return DbHelper.Changed(DbHelper.Execute("UPDATE Space SET IsPublished = 1 - IsPublished WHERE SpaceId = @p0 AND UserId = @p1", _Request.ModuleId, UserId),
                "Space not found.");
        }

        /// <summary>The spaces the caller still sees among the favourites, whose title holds Filter.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>> GetFavouriteSpaceList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            // The pattern is bound as @p0 and the caller as @p1 because VisibleToP1 expects the
            // caller at @p1; ordering by FavouriteId puts the earliest-added favourites last, and
            // re-adding keeps the old id.
            return DbHelper.Success(DbHelper.Page<AdvancedSpaceViewModel>(SpaceColumns + SpaceTables + "JOIN SpaceFavourite f ON f.SpaceId = s.SpaceId "
                + "WHERE f.UserId = @p1 AND " + VisibleToP1 + " AND s.Title LIKE @p0 ORDER BY f.FavouriteId DESC", _Request.PageIndex, "%" + _Request.Filter + "%", UserId));
        }

        /// <summary>
        /// Books the hour of ScheduleDate at a space the caller sees, with the caller's own contacts; Result_value is the
        /// meeting id and CreatorUserId the space's owner (0 when refused).
        /// </summary>
        public CommonServiceResponse<long> ScheduleMeetingForSpace(CreateSpaceScheduleMeetingViewModel _Request, long UserId, out long CreatorUserId)
        {
            // Set before any check so every refused path returns with CreatorUserId at 0.
            CreatorUserId = 0;
            long _OwnerId = SpaceOwner(_Request.SpaceId, UserId);
            if (_OwnerId == 0)
            {
                return DbHelper.Refused<long>("Space not found.");
            }
            // Counts how many of the two given ids are the caller's own contacts of the matching
            // type: type 1 for the e-mail id, type 2 for the phone id.
            long _OwnContacts = DbHelper.Scalar<long>("SELECT COUNT(*) FROM UserContact WHERE UserId = @p0 AND ((ContactId = @p1 AND ContactType = 1) OR (ContactId = @p2 AND ContactType = 2))",
                UserId, _Request.EmailContactId, _Request.PhoneContactId);
            // The expected count is the number of nonzero ids: with EmailContactId 5 and
            // PhoneContactId 0 exactly one row, contact 5 of type 1 owned by the caller, must be
            // found.
            if (_OwnContacts != (_Request.EmailContactId == 0 ? 0 : 1) + (_Request.PhoneContactId == 0 ? 0 : 1))
            {
                return DbHelper.Refused<long>("Contact not found.");
            }
            // Integer division truncates to the hour: 1700003000 / 3600 = 472223, so the clash
            // check covers [1700002800, 1700006400) and two requests at different minutes of one
            // hour collide.
            long _Hour = _Request.ScheduleDate / 3600;
            if (BookedHours(_Request.SpaceId, _Hour * 3600, (_Hour + 1) * 3600).Count > 0)
            {
                return DbHelper.Refused<long>("This time is already booked.");
            }
            // The exact ScheduleDate is stored, not the hour start; BookedHours rounds it down
            // again when reading.
            long _MeetingId = DbHelper.Scalar<long>("INSERT INTO SpaceMeeting (SpaceId, UserId, ScheduleDate, EmailContactId, PhoneContactId, CreatedOn) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5) RETURNING MeetingId",
                _Request.SpaceId, UserId, _Request.ScheduleDate, _Request.EmailContactId, _Request.PhoneContactId, DbHelper.Now());
            // Set only after the insert succeeds, so it is nonzero exactly when a meeting was
            // created.
            CreatorUserId = _OwnerId;
            return DbHelper.Success(_MeetingId);
        }

        /// <summary>The next free visiting hours of the coming week, as Unix seconds.</summary>
        public CommonServiceResponse<List<int>> GetSuggestedDateTimeForMeeting(ScheduleMeetingRequestViewModel _Request, long UserId)
        {
            if (SpaceOwner(_Request.SpaceId, UserId) == 0)
            {
                return DbHelper.Refused<List<int>>("Space not found.");
            }
            // The window starts at the next whole hour and spans 168 hours: with Now 1700003000 it
            // starts at hour 472224, i.e. 1700006400 seconds; the first five free hours are turned
            // back into seconds.
            return DbHelper.Success(FreeHours(_Request.SpaceId, DbHelper.Now() / 3600 + 1, 7 * 24).Take(SuggestedCount).Select(h => (int)(h * 3600)).ToList());
        }

        /// <summary>The free visiting hours (hours of the day, 9 to 20) still ahead on the UTC day of SelectedDate.</summary>
        public CommonServiceResponse<List<int>> GetAvailableTimeForSelectedDate(ScheduleMeetingRequestViewModel _Request, long UserId)
        {
            if (SpaceOwner(_Request.SpaceId, UserId) == 0)
            {
                return DbHelper.Refused<List<int>>("Space not found.");
            }
            // SelectedDate / 86400 * 24 is the first hour of its UTC day: 1700003000 gives day
            // 19675 and hour 472200; h % 24 then reports each free hour as an hour of that day.
            return DbHelper.Success(FreeHours(_Request.SpaceId, _Request.SelectedDate / 86400 * 24, 24).Select(h => (int)(h % 24)).ToList());
        }

        /// <summary>The space of meeting SubModuleId with the meeting's date and the visitor's contacts, for the visitor or the owner.</summary>
        public CommonServiceResponse<AdvancedSpaceViewModel> GetSpaceDetailNotificationWithMeetingId(ModuleIdRequestModel _Request, long UserId)
        {
            // SubModuleId, not ModuleId, carries the meeting id; the LEFT JOINs keep the row when
            // a contact id is 0 or the contact is gone, and under SQL string concatenation a null
            // CountryCode or PhoneNumber makes PhoneNumber null.
            return WithRentDetail(DbHelper.Single<AdvancedSpaceViewModel>(SpaceColumns + ", m.ScheduleDate, e.EmailAddress, p.CountryCode || p.PhoneNumber AS PhoneNumber" + SpaceTables
                + "JOIN SpaceMeeting m ON m.SpaceId = s.SpaceId LEFT JOIN UserContact e ON e.ContactId = m.EmailContactId LEFT JOIN UserContact p ON p.ContactId = m.PhoneContactId "
                + "WHERE m.MeetingId = @p0 AND (m.UserId = @p1 OR s.UserId = @p1)", _Request.SubModuleId, UserId), "Meeting not found.");
        }

        /// <summary>The published spaces of UserId (the user the caller asked for).</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>> GetUserSpaceList_RedeemBeat(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            // UserId here is the user being looked at, not necessarily the caller, and only
            // published spaces are listed even when they are the caller's own.
            return DbHelper.Success(DbHelper.Page<AdvancedSpaceViewModel>(SpaceColumns + SpaceTables + "WHERE s.UserId = @p0 AND s.IsPublished = 1 ORDER BY s.SpaceId DESC",
                _Request.PageIndex, UserId));
        }

        /// <summary>Published spaces whose owner's name holds SupplierName, nearest to Filter.UserLocation first (newest first when it is 0, 0).</summary>
        private static CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>> FindSpaces(CommonPagingFilterRequest<SpaceFilterViewModel> _Request, string SupplierName)
        {
            // A location of 0, 0 is read as no location and disables distance ordering.
            GeoLocation _Location = _Request.Filter.UserLocation;
            // Latitude binds @p0, longitude @p1 and the name pattern @p2; the squared difference
            // of degrees ranks nearness without computing a real distance, and with 0, 0 every key
            // is 0 so SpaceId DESC alone orders the page.
            return DbHelper.Success(DbHelper.Page<AdvancedSpaceViewModel>(SpaceColumns + SpaceTables + "JOIN Users u ON u.UserId = s.UserId "
                + "WHERE s.IsPublished = 1 AND (IFNULL(u.FirstName, '') || ' ' || IFNULL(u.LastName, '')) LIKE @p2 ORDER BY CASE WHEN @p0 = 0 AND @p1 = 0 THEN 0 "
                + "ELSE (l.Latitude - @p0) * (l.Latitude - @p0) + (l.Logitude - @p1) * (l.Logitude - @p1) END, s.SpaceId DESC",
                _Request.PageIndex, _Location.Latitude, _Location.Longitude, "%" + SupplierName + "%"));
        }

        private static CommonServiceResponse<AdvancedSpaceViewModel> WithRentDetail(AdvancedSpaceViewModel _Space, string NotFoundText)
        {
            if (_Space != null)
            {
                // RentIndex order returns the rents in the order SaveRentDetail wrote them.
                _Space.RentDetail = DbHelper.Query<SpaceRentDetailViewModel>("SELECT Rent, CurrencyId FROM SpaceRent WHERE SpaceId = @p0 ORDER BY RentIndex", _Space.SpaceId);
                // Each row's Price is built from its own Rent and CurrencyId.
                _Space.RentDetail.ForEach(r => r.Price = new Money() { Amount = r.Rent, Currency = r.CurrencyId });
            }
            return DbHelper.Found(_Space, NotFoundText);
        }

        /// <summary>Replaces the rents of the space with RentDetail, kept in their order.</summary>
        private static void SaveRentDetail(long SpaceId, List<SpaceRentDetailViewModel> RentDetail)
        {
            // SpaceId sits at @p0 and is shared by every row, so each row's own placeholders start
            // at the current value count.
            List<object> _Values = new List<object>() { SpaceId };
            List<string> _Rows = new List<string>();
            foreach (SpaceRentDetailViewModel _Rent in RentDetail)
            {
                // With two rents the rows read (@p0, @p1, @p2, @p3) and (@p0, @p4, @p5, @p6), and
                // the values become SpaceId, 0, rent1, currency1, 1, rent2, currency2.
                _Rows.Add("(@p0, @p" + _Values.Count + ", @p" + (_Values.Count + 1) + ", @p" + (_Values.Count + 2) + ")");
                // _Rows.Count - 1 after the Add is the 0-based RentIndex of this rent.
                _Values.AddRange(new object[] { _Rows.Count - 1, _Rent.Rent, _Rent.CurrencyId });
            }
            // The old rents are deleted and the new set inserted in one command, so the stored
            // list is replaced wholesale, not merged.
            DbHelper.Execute("DELETE FROM SpaceRent WHERE SpaceId = @p0; INSERT INTO SpaceRent (SpaceId, RentIndex, Rent, CurrencyId) VALUES " + string.Join(", ", _Rows),
                _Values.ToArray());
        }

        private static bool IsOwnLocation(long LocationId, long UserId)
        {
            // True when at least one UserLocation row with that id belongs to the user.
            return DbHelper.Scalar<long>("SELECT COUNT(*) FROM UserLocation WHERE LocationId = @p0 AND UserId = @p1", LocationId, UserId) > 0;
        }

        /// <summary>The owner of the space when the caller sees it, else 0.</summary>
        private static long SpaceOwner(long SpaceId, long UserId)
        {
            return DbHelper.Scalar<long>("SELECT s.UserId FROM Space s WHERE s.SpaceId = @p0 AND " + VisibleToP1, SpaceId, UserId);
        }

        /// <summary>The hours (counted from 1970) in the range that have a meeting at the space.</summary>
        private static List<long> BookedHours(long SpaceId, long From, long To)
        {
            // ScheduleDate / 3600 is integer division in SQL, giving hour numbers; the range is
            // half-open, From included and To excluded.
            return DbHelper.Query<long>("SELECT ScheduleDate / 3600 FROM SpaceMeeting WHERE SpaceId = @p0 AND ScheduleDate >= @p1 AND ScheduleDate < @p2", SpaceId, From, To);
        }

        /// <summary>The visiting hours (counted from 1970) among Hours hours from FromHour on that are ahead and not booked.</summary>
        private static List<long> FreeHours(long SpaceId, long FromHour, int Hours)
        {
            // Bookings for the whole window are read with one query and then tested in memory for
            // each candidate hour.
            List<long> _Booked = BookedHours(SpaceId, FromHour * 3600, (FromHour + Hours) * 3600);
            long _Now = DbHelper.Now();
            // An hour qualifies when its hour of day is 9 to 20, its start is strictly after now,
            // so an hour already begun is dropped, and no meeting falls in it.
            return Enumerable.Range(0, Hours).Select(i => FromHour + i)
                .Where(h => h % 24 >= FirstVisitHour && h % 24 <= LastVisitHour && h * 3600 > _Now && !_Booked.Contains(h)).ToList();
        }
    }
}
