/*
 * Keeps no stored balance: BalanceOf sums a user's BeatsTransaction rows, and both spending
 * methods check it before writing and read it again for the new balance they return. RedeemBeats
 * resolves every item's owner through OwnerOfItem before any row is written. PayBeats writes the
 * payer's spent row and the payee's earned row in one INSERT. The users to notify come back
 * through out parameters for the caller to send to, and notification counts and seen flags are
 * read and set on the Notification table.
 */
using PrivoRo.Models.Beats;
using PrivoRo.Models.Common;
using PrivoRo.Models.Notification;
using PrivoRo.Utilities.PushNotification;
using System.Collections.Generic;
using System.Linq;

namespace PrivoRo.DataAccessLayer.Beats
{
    /// <summary>
    /// Beats are points: a user's earned (BeatType 1) and spent (BeatType 2) rows make the balance and the passbook.
    /// Also the notifications MobileNotification stored for the user.
    /// </summary>
    public class BeatsDAL
    {
        /// <summary>
        /// TOTAL gives 0.0 for a user with no rows, where SUM would give NULL, and any BeatType
        /// other than 1 subtracts. For example, earned rows of 50 and 20 with a spent row of 30
        /// give 40.
        /// </summary>
        private const string BalanceOf = "SELECT TOTAL(CASE BeatType WHEN 1 THEN Beats ELSE -Beats END) FROM BeatsTransaction WHERE UserId = @p0";
        private const string SpentRow = "INSERT INTO BeatsTransaction (UserId, BeatType, Beats, MasterId, ModuleType, ModuleId, OtherUserId, CreatedOn) VALUES (@p0, 2, @p1, @p2, @p3, @p4, @p5, @p6)";

        /// <summary>The owner of a promotable item, by ItemToPromote ModuleType: CMModules Band to Read, 10 a SoundCloud track, 11 a YouTube video.</summary>
        private static readonly Dictionary<int, string> OwnerOfItem = new Dictionary<int, string>()
        {
            { (int)CMModules.Band, "SELECT UserId FROM Band WHERE BandId = @p0" },
            { (int)CMModules.Learn, "SELECT UserId FROM Lesson WHERE LessonId = @p0" },
            { (int)CMModules.Record, "SELECT p.UserId FROM ProducerService s JOIN Producer p ON p.ProducerId = s.ProducerId WHERE s.ProducerServiceId = @p0" },
            { (int)CMModules.Discuss, "SELECT UserId FROM Topic WHERE TopicId = @p0" },
            { (int)CMModules.Play, "SELECT UserId FROM Performance WHERE PlayId = @p0" },
            { (int)CMModules.Space, "SELECT UserId FROM Space WHERE SpaceId = @p0" },
            { (int)CMModules.ForSale, "SELECT UserId FROM Equipment WHERE EquipmentId = @p0" },
            { (int)CMModules.Read, "SELECT UserId FROM Article WHERE ArticleId = @p0" },
            { 10, "SELECT UserId FROM SoundCloudTrack WHERE TrackId = @p0" },
            { 11, "SELECT UserId FROM YouTubeVideo WHERE VideoId = @p0" }
        };

        public BeatsDAL()
        {
        }

        /// <summary>
        /// The balance and the beats earned since the month began; the unseen notifications by module (notification
        /// types 1 Play, 2 Space, 3 Discuss, 4-5 Record, 6-7 Beats, 21-30 Learn); and the count of app users.
        /// </summary>
        public BeatsViewModel GetUserBeatsAndNotificationDetails(long UserId, out NotificationCountViewModel NotificationDetail, out int AppUsersCount)
        {
            // Each SUM of a comparison counts the matching rows, because SQLite gives 1 for true
            // and 0 for false. Over no unseen rows, SUM is NULL rather than 0, and types outside
            // the listed ones count nowhere.
            NotificationDetail = DbHelper.Single<NotificationCountViewModel>("SELECT SUM(NotificationType = 1) AS PlayNotification, SUM(NotificationType = 2) AS SpaceNotification, "
                + "SUM(NotificationType = 3) AS DiscussNotification, SUM(NotificationType IN (4, 5)) AS RecordNotification, SUM(NotificationType IN (6, 7)) AS BeatNotification, "
                + "SUM(NotificationType BETWEEN 21 AND 30) AS LearnNotification FROM Notification WHERE UserId = @p0 AND IsSeen = 0", UserId);
            // Counts every user not marked deleted.
            AppUsersCount = DbHelper.Scalar<int>("SELECT COUNT(*) FROM Users WHERE Deleted = 0");
            // Both subqueries share @p0. The monthly figure counts only earned rows whose
            // CreatedOn is at or after the Unix second at which the current UTC month began, for
            // example anything from the 1st at 00:00:00 UTC.
            return DbHelper.Single<BeatsViewModel>("SELECT (" + BalanceOf + ") AS TotalBeats, (SELECT TOTAL(Beats) FROM BeatsTransaction WHERE UserId = @p0 AND BeatType = 1 "
                + "AND CreatedOn >= CAST(strftime('%s', 'now', 'start of month') AS INTEGER)) AS BeatsThisMonth", UserId);
        }

        public List<RedeemBeatsMasterViewModel> GetRedeemBeatMasterDetails()
        {
            return DbHelper.Query<RedeemBeatsMasterViewModel>("SELECT RedeemBeatMasterId, Title, Beats FROM RedeemBeatMaster ORDER BY RedeemBeatMasterId");
        }

        public List<EarnBeatsMasterViewModel> GetEarnBeatMasterDetails()
        {
            return DbHelper.Query<EarnBeatsMasterViewModel>("SELECT EarnBeatMasterId, Title, Beats FROM EarnBeatMaster ORDER BY EarnBeatMasterId");
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<NotificationViewModel>>> GetUserNotificationList(CommonPagingFilterRequest<NotificationRequestViewModel> _Request, long UserId)
        {
            // Highest NotificationId first, seen and unseen alike.
            return DbHelper.Success(DbHelper.Page<NotificationViewModel>("SELECT NotificationId, NotificationType, IsSeen, CreatedOn FROM Notification WHERE UserId = @p0 ORDER BY NotificationId DESC",
                _Request.PageIndex, UserId));
        }

        /// <summary>
        /// Spends the master's Beats for each item to promote; Result_value is the new balance. UserIds are the items'
        /// owners other than the caller, to be sent NotificationId, the type ITEM_PROMOTED.
        /// </summary>
        public CommonServiceResponse<float> RedeemBeats(RedeemBeatRequestModel _Request, long UserId, out string UserIds, out int NotificationId)
        {
            // The outs are set first, so every refusal returns them as empty and 0.
            UserIds = string.Empty;
            NotificationId = 0;
            RedeemBeatsMasterViewModel _Master = DbHelper.Single<RedeemBeatsMasterViewModel>("SELECT RedeemBeatMasterId, Title, Beats FROM RedeemBeatMaster WHERE RedeemBeatMasterId = @p0",
                _Request.RedeemBeatMasterId);
            if (_Master == null)
            {
                return DbHelper.Refused<float>("Redeem beat master not found.");
            }
            List<long> _Owners = new List<long>();
            foreach (ItemToPromoteViewModel _Item in _Request.ItemToPromote)
            {
                // An unknown ModuleType and an item without an owner row both give 0, and the
                // request is refused before any beat is spent, because spending starts only after
                // this loop.
                long _Owner = OwnerOfItem.ContainsKey(_Item.ModuleType) ? DbHelper.Scalar<long>(OwnerOfItem[_Item.ModuleType], _Item.ModuleId) : 0;
                if (_Owner == 0)
                {
                    return DbHelper.Refused<float>("Item to promote not found.");
                }
                // _Owners keeps the items' order, so index i below pairs each owner with
                // ItemToPromote[i].
                _Owners.Add(_Owner);
            }
            float _Balance = DbHelper.Scalar<float>(BalanceOf, UserId);
            // The price is per item: a master of 10 beats with 3 items needs 30, so a balance of
            // 25 is refused.
            if (_Balance < _Master.Beats * _Owners.Count)
            {
                return DbHelper.Refused<float>("You do not have enough beats.");
            }
            for (int i = 0; i < _Owners.Count; i++)
            {
                // Writes one spent row per item, each recording the item and its owner.
                DbHelper.Execute(SpentRow, UserId, _Master.Beats, _Master.RedeemBeatMasterId, _Request.ItemToPromote[i].ModuleType, _Request.ItemToPromote[i].ModuleId, _Owners[i], DbHelper.Now());
            }
            // The caller's own items and repeated owners drop out: owners 5, 7 and 5 plus the
            // caller's 9 give "5,7".
            UserIds = string.Join(",", _Owners.Where(o => o != UserId).Distinct());
            NotificationId = (int)Constants.NOTIFICATION_TYPE.ITEM_PROMOTED;
            // Read after the inserts, so the returned balance includes them.
            return DbHelper.Success(DbHelper.Scalar<float>(BalanceOf, UserId));
        }

        /// <summary>Moves the Beats from the caller to the user UserId; Result_value is the caller's new balance.</summary>
        public CommonServiceResponse<float> PayBeats(BeatsExchangeViewModel _Request, long UserId, out long UserId_ToSendNotification)
        {
            UserId_ToSendNotification = 0;
            // The recipient must exist and not be deleted before any balance is checked.
            if (DbHelper.Scalar<long>("SELECT COUNT(*) FROM Users WHERE UserId = @p0 AND Deleted = 0", _Request.UserId) == 0)
            {
                return DbHelper.Refused<float>("User not found.");
            }
            // The balance must cover the full amount; a balance equal to it passes.
            if (DbHelper.Scalar<float>(BalanceOf, UserId) < _Request.Beats)
            {
                return DbHelper.Refused<float>("You do not have enough beats.");
            }
            // One INSERT writes both sides: the payer @p0's spent row naming @p1 as OtherUserId,
            // and @p1's earned row naming @p0, both for @p2 beats at @p3.
            DbHelper.Execute("INSERT INTO BeatsTransaction (UserId, BeatType, Beats, OtherUserId, CreatedOn) VALUES (@p0, 2, @p2, @p1, @p3), (@p1, 1, @p2, @p0, @p3)",
                UserId, _Request.UserId, _Request.Beats, DbHelper.Now());
            UserId_ToSendNotification = _Request.UserId;
            return DbHelper.Success(DbHelper.Scalar<float>(BalanceOf, UserId));
        }

        /// <summary>The caller's rows of BeatType Filter, newest first.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<BeatsPassbookViewModel>>> GetBeatPassbookDetail(CommonPagingFilterRequest<int> _Request, long UserId)
        {
            // The LEFT JOINs are gated on BeatType, so earned rows take their Title from
            // EarnBeatMaster and spent rows from RedeemBeatMaster. The rows written by PayBeats
            // set no MasterId.
            return DbHelper.Success(DbHelper.Page<BeatsPassbookViewModel>("SELECT t.TransactionId, t.BeatType, t.Beats, COALESCE(e.Title, r.Title) AS Title, t.ModuleType, t.ModuleId, "
                + "t.OtherUserId, t.CreatedOn FROM BeatsTransaction t LEFT JOIN EarnBeatMaster e ON t.BeatType = 1 AND e.EarnBeatMasterId = t.MasterId "
                + "LEFT JOIN RedeemBeatMaster r ON t.BeatType = 2 AND r.RedeemBeatMasterId = t.MasterId WHERE t.UserId = @p0 AND t.BeatType = @p1 ORDER BY t.TransactionId DESC",
                _Request.PageIndex, UserId, _Request.Filter));
        }

        /// <summary>Returns 1.</summary>
        public int GetBeatsPassbookFrontBookDetail(long UserId, out float TotalEarnedBeats, out float TotalSpendBeats)
        {
            // TOTAL makes both sums 0.0 for a user with no rows.
            TotalEarnedBeats = DbHelper.Scalar<float>("SELECT TOTAL(Beats) FROM BeatsTransaction WHERE UserId = @p0 AND BeatType = 1", UserId);
            TotalSpendBeats = DbHelper.Scalar<float>("SELECT TOTAL(Beats) FROM BeatsTransaction WHERE UserId = @p0 AND BeatType = 2", UserId);
            return 1;
        }

        public CommonServiceResponse<bool> UpdateNotificationMessageSeen(long NotificationId, long UserId)
        {
            // With UserId in the WHERE, a user can mark only their own notification; any other id
            // updates nothing and is refused.
            return DbHelper.Changed(DbHelper.Execute("UPDATE Notification SET IsSeen = 1 WHERE NotificationId = @p0 AND UserId = @p1", NotificationId, UserId), "Notification not found.");
        }
    }
}
