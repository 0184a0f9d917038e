/*
 * Checks BeatsBL end to end against the database: balances, the earn and redeem passbooks,
 * notification counters and lists, promoting items by redeeming beats, and paying beats to another
 * user. Each test starts from fresh users made by TestData.NewUserId, which the assertions expect
 * to hold 50 beats from sign-up. The private helpers set up the extra state: Earn writes a
 * transaction row straight into BeatsTransaction, AddArticle makes promotable items through
 * ReadBL, and Redeem builds the request. PushDown runs a call while writing push lines fails, so
 * tests can show that beat moves and stored notifications do not depend on the push going out.
 */
using PrivoRo.BusinessLayer.Beats;
using PrivoRo.BusinessLayer.Read;
using PrivoRo.DataAccessLayer;
using PrivoRo.Models.Beats;
using PrivoRo.Models.Common;
using PrivoRo.Models.Notification;
using PrivoRo.Models.Read;
using PrivoRo.Utilities.PushNotification;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace PrivoRo.Tests
{
    public class BeatsBLTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own BeatsBL; the
        /// state the tests share is the database.
        /// </summary>
        private readonly BeatsBL _BeatsBL = new BeatsBL();

        /// <summary>Setup: beats beyond those of the sign-up, as an earn row (master 1, "Sign up").</summary>
        private static void Earn(long UserId, float Beats, long CreatedOn)
        {
            // Goes straight to the table rather than through BeatsBL, so no balance or
            // notification logic runs. BeatType 1 is the value the tests later pass to Passbook to
            // list earn rows, and CreatedOn lets a test date the row outside the current month.
            DbHelper.Execute("INSERT INTO BeatsTransaction (UserId, BeatType, Beats, MasterId, CreatedOn) VALUES (@p0, 1, @p1, 1, @p2)", UserId, Beats, CreatedOn);
        }

        private static long AddArticle(long UserId)
        {
            // The article belongs to UserId, which decides who gets notified when it is promoted;
            // the ModuleId of the result is the id to put into ItemToPromote.
            return new ReadBL().AddNewArticle(new ReadDetailViewModel() { ArticleTitle = "Promoted", Description = "Text" }, UserId, "ip").Result_value.ModuleId;
        }

        private static RedeemBeatRequestModel Redeem(long MasterId, params (int Type, long Id)[] Items)
        {
            // Each tuple becomes one ItemToPromote entry. With no tuples the list is empty rather
            // than null, so it gets past the null request check and lets the master id check or
            // the balance decide the result.
            return new RedeemBeatRequestModel() { RedeemBeatMasterId = MasterId, ItemToPromote = Items.Select(i => new ItemToPromoteViewModel() { ModuleType = i.Type, ModuleId = i.Id }).ToList() };
        }

        /// <summary>Runs the call while the push service fails: the outbox's push.txt is a folder then.</summary>
        private static T PushDown<T>(System.Func<T> Call)
        {
            // Precondition: outbox/push.txt must already exist relative to the working directory,
            // or the first File.Move throws before anything has changed.
            string _Push = Path.Combine("outbox", "push.txt");
            File.Move(_Push, _Push + ".kept");
            // A directory at the file's own path makes every write of a push line to push.txt fail
            // while Call runs.
            Directory.CreateDirectory(_Push);
            try
            {
                return Call();
            }
            finally
            {
                // Order matters: the directory must be gone before the kept file can move back
                // onto the same path. This runs even when Call throws, so later tests find
                // push.txt as it was.
                Directory.Delete(_Push);
                File.Move(_Push + ".kept", _Push);
            }
        }

        private List<NotificationViewModel> Notifications(long UserId)
        {
            // Reads only page 1; the paging test shows pages of 10 rows, newest first, so index 0
            // is the latest notification.
            return _BeatsBL.GetUserNotificationList(new CommonPagingFilterRequest<NotificationRequestViewModel>() { PageIndex = 1 }, UserId).Result_value.SearchResult;
        }

        private List<BeatsPassbookViewModel> Passbook(long UserId, int BeatType)
        {
            // BeatType filters the passbook: 1 lists earn rows like those Earn writes and 2 lists
            // redeem rows, as the first test's assertions show.
            return _BeatsBL.GetBeatPassbookDetail(new CommonPagingFilterRequest<int>() { PageIndex = 1, Filter = BeatType }, UserId).Result_value.SearchResult;
        }

        [Fact]
        public void OverviewGivesBalanceThisMonthUnreadCountersAndMastersAndThePassbook()
        {
            long _UserId = TestData.NewUserId();
            // With CreatedOn 1000 this row is expected to fall outside the current month: the
            // totals below are 70 overall (50 sign-up + 20) but only 50 this month.
            Earn(_UserId, 20, 1000);
            // Six notifications of distinct types go to the new user; with one of them marked
            // seen, the six counters asserted below add up to five.
            foreach (int _Type in new[] { 1, 4, 5, 6, 22, 3 })
            {
                MobileNotification.SendNotification(_UserId, _Type);
            }
            // Notifications lists newest first, so this marks the type 3 notification, the last
            // one sent, as seen.
            _BeatsBL.UpdateNotificationMessageSeen(new NotificationSeenRequestViewModel() { NotificationId = Notifications(_UserId)[0].NotificationId }, _UserId);

            BeatsAndNotificationViewModel _Overview = _BeatsBL.GetUserBeatsAndNotificationDetails(_UserId).Result_value;
            Assert.Equal((70f, 50f), (_Overview.BeatsDetail.TotalBeats, _Overview.BeatsDetail.BeatsThisMonth));
            NotificationCountViewModel _Count = _Overview.NotificationDetail;
            Assert.Equal((1, 0, 2, 1, 1, 0), (_Count.PlayNotification, _Count.SpaceNotification, _Count.RecordNotification, _Count.BeatNotification, _Count.LearnNotification, _Count.DiscussNotification));
            Assert.True(_Overview.AppUsersCount > 0);
            // The redeem masters come back in id order 1 to 3, and the earn masters hold only the
            // sign-up row that Earn's MasterId 1 also points at.
            Assert.Equal(new long[] { 1, 2, 3 }, _Overview.RedeemBeatMaster.Select(m => m.RedeemBeatMasterId));
            Assert.Equal("Sign up", _Overview.EarnBeatMaster.Single().Title);

            // Redeeming master 1 for one article of the user's own costs 10. That shows up below
            // as Spent and as one "Promote for a day" row in the redeem passbook.
            _BeatsBL.RedeemBeats(Redeem(1, ((int)CMModules.Read, AddArticle(_UserId))), _UserId);
            // Earned counts both earn rows whatever their month (50 + 20 = 70).
            Assert.Equal(1, _BeatsBL.GetBeatsPassbookFrontBookDetail(_UserId, out float _Earned, out float _Spent));
            Assert.Equal((70f, 10f), (_Earned, _Spent));
            Assert.Equal(new[] { (20f, "Sign up"), (50f, "Sign up") }, Passbook(_UserId, 1).Select(p => (p.Beats, p.Title)));
            Assert.Equal("Promote for a day", Passbook(_UserId, 2).Single().Title);
        }

        [Fact]
        public void RedeemingPromotesItemsAndPushesTheirOtherOwnersAndPayingMovesBeats()
        {
            long _UserId = TestData.NewUserId();
            long _Author = TestData.NewUserId();
            long _Musician = TestData.NewUserId();
            long _Payee = TestData.NewUserId();
            // The balance becomes 100: 50 from sign-up plus 50 dated now.
            Earn(_UserId, 50, DbHelper.Now());
            // The track row belongs to the musician, so promoting it as module type 10 is expected
            // to notify the musician and to record the musician as OtherUserId on the redeem row.
            long _TrackId = DbHelper.Scalar<long>("INSERT INTO SoundCloudTrack (UserId, Module, ModuleId, SoundCloudTrackId, CreatedOn) VALUES (@p0, 2, 1, 'sc', 0) RETURNING TrackId", _Musician);

            // Three items under master 1 at 10 each take 100 down to 70. The author and the
            // musician each get one ITEM_PROMOTED notification, and the redeemer's own article
            // gets none.
            CommonServiceResponse<float> _Redeemed = _BeatsBL.RedeemBeats(Redeem(1, ((int)CMModules.Read, AddArticle(_Author)), (10, _TrackId), ((int)CMModules.Read, AddArticle(_UserId))), _UserId);
            Assert.Equal((1, 70f), (_Redeemed.Result, _Redeemed.Result_value));
            Assert.Equal((int)Constants.NOTIFICATION_TYPE.ITEM_PROMOTED, Notifications(_Author).Single().NotificationType);
            Assert.Equal((int)Constants.NOTIFICATION_TYPE.ITEM_PROMOTED, Notifications(_Musician).Single().NotificationType);
            Assert.Empty(Notifications(_UserId));
            Assert.Equal(new[] { (10, _Musician) }, Passbook(_UserId, 2).Where(p => p.ModuleType == 10).Select(p => (p.ModuleType, p.OtherUserId)));

            // Paying 30 takes the payer from 70 to 40 and the payee from 50 to 80. The payer then
            // appears as OtherUserId on the payee's newest earn row.
            CommonServiceResponse<float> _Paid = _BeatsBL.PayBeats(new BeatsExchangeViewModel() { UserId = _Payee, Beats = 30 }, _UserId);
            Assert.Equal((1, 40f), (_Paid.Result, _Paid.Result_value));
            Assert.Equal((int)Constants.NOTIFICATION_TYPE.RECEIVE_BEAT, Notifications(_Payee).Single().NotificationType);
            Assert.Equal(80f, _BeatsBL.GetUserBeatsAndNotificationDetails(_Payee).Result_value.BeatsDetail.TotalBeats);
            Assert.Equal(_UserId, Passbook(_Payee, 1)[0].OtherUserId);

            // With push writes failing, two more items still cost 20 (40 down to 20). The
            // musician's notification is still stored, making two, and a payment still reports
            // success.
            CommonServiceResponse<float> _Unpushed = PushDown(() => _BeatsBL.RedeemBeats(Redeem(1, ((int)CMModules.Read, AddArticle(_Author)), ((int)CMModules.Read, AddArticle(_Musician))), _UserId));
            Assert.Equal((1, 20f), (_Unpushed.Result, _Unpushed.Result_value));
            Assert.Equal(2, Notifications(_Musician).Count);
            Assert.Equal(1, PushDown(() => _BeatsBL.PayBeats(new BeatsExchangeViewModel() { UserId = _Payee, Beats = 5 }, _UserId)).Result);
        }

        [Fact]
        public void NotificationsArePagedNewestFirstAndOnlyTheirUserMarksThemSeen()
        {
            long _UserId = TestData.NewUserId();
            // Types 1 to 12 are sent in order, so type 12 is the newest and type 1 the oldest.
            for (int i = 1; i <= 12; i++)
            {
                MobileNotification.SendNotification(_UserId, i);
            }
            // Page 2 holds only the two oldest, types 2 then 1, which means pages of 10, newest
            // first. LatestCount is the total of 12, not the size of the page.
            var _Page = _BeatsBL.GetUserNotificationList(new CommonPagingFilterRequest<NotificationRequestViewModel>() { PageIndex = 2 }, _UserId).Result_value;
            Assert.Equal(12, _Page.LatestCount);
            Assert.Equal(new[] { 2, 1 }, _Page.SearchResult.Select(n => n.NotificationType));

            NotificationSeenRequestViewModel _Seen = new NotificationSeenRequestViewModel() { NotificationId = _Page.SearchResult[0].NotificationId };
            // Another user cannot mark the notification seen: the call fails with error code 102
            // and the unread counter keeps its 1.
            Assert.Equal(102, _BeatsBL.UpdateNotificationMessageSeen(_Seen, TestData.NewUserId()).Error_value.ErrorCode);
            // The assertions tie this type 2 notification to the SpaceNotification counter, which
            // drops to 0 once its own user marks it seen.
            Assert.Equal(1, _BeatsBL.GetUserBeatsAndNotificationDetails(_UserId).Result_value.NotificationDetail.SpaceNotification);
            Assert.Equal(1, _BeatsBL.UpdateNotificationMessageSeen(_Seen, _UserId).Result);
            Assert.Equal(0, _BeatsBL.GetUserBeatsAndNotificationDetails(_UserId).Result_value.NotificationDetail.SpaceNotification);
            // Only the marked notification changes; type 1 stays unseen.
            Assert.Equal(new[] { true, false }, _BeatsBL.GetUserNotificationList(new CommonPagingFilterRequest<NotificationRequestViewModel>() { PageIndex = 2 }, _UserId).Result_value.SearchResult.Select(n => n.IsSeen));
        }

        [Fact]
        public void RedeemIsRefusedWithoutEnoughBeatsOrForAnUnknownMasterOrItemAndSpendsNothing()
        {
            long _UserId = TestData.NewUserId();
            long _Owner = TestData.NewUserId();
            // The redeemer holds only the 50 sign-up beats. The article belongs to another user,
            // so any notification to that owner would show that a redeem went through.
            long _ArticleId = AddArticle(_Owner);

            // Two items under master 2 cost more than the 50 beats held, so the request is refused
            // before anything is spent.
            Assert.Equal("You do not have enough beats.", _BeatsBL.RedeemBeats(Redeem(2, (9, _ArticleId), (9, _ArticleId)), _UserId).Error_value.ErrorText);
            Assert.Equal("Redeem beat master not found.", _BeatsBL.RedeemBeats(Redeem(99, (9, _ArticleId)), _UserId).Error_value.ErrorText);
            // One unknown item refuses the whole request, including the valid article listed
            // before it.
            Assert.Equal("Item to promote not found.", _BeatsBL.RedeemBeats(Redeem(1, (9, _ArticleId), (8, _ArticleId + 1000000)), _UserId).Error_value.ErrorText);
            // Module type 1 with the article's id finds nothing, so an item has to match both its
            // type and its id.
            Assert.Equal("Item to promote not found.", _BeatsBL.RedeemBeats(Redeem(1, (1, _ArticleId)), _UserId).Error_value.ErrorText);
            Assert.Equal("Redeem beat master id can not be blank.", _BeatsBL.RedeemBeats(Redeem(0), _UserId).Error_value.ErrorText);
            Assert.Equal("ModuleId can not be blank.", _BeatsBL.RedeemBeats(Redeem(1, (9, 0)), _UserId).Error_value.ErrorText);
            // After all the refusals there is no redeem row and no notification.
            Assert.Empty(Passbook(_UserId, 2));
            Assert.Empty(Notifications(_Owner));
            // Master 2 with no items spends nothing, so the result is the untouched balance of 50.
            Assert.Equal(50f, _BeatsBL.RedeemBeats(Redeem(2), _UserId).Result_value);
        }

        [Fact]
        public void PayIsRefusedPastTheBalanceOrForAnUnknownUser()
        {
            long _UserId = TestData.NewUserId();
            long _Payee = TestData.NewUserId();

            // 50.5 is just past the 50 a new user holds, so the balance check works on fractional
            // beats.
            Assert.Equal("You do not have enough beats.", _BeatsBL.PayBeats(new BeatsExchangeViewModel() { UserId = _Payee, Beats = 50.5f }, _UserId).Error_value.ErrorText);
            // An id a million past a fresh user names no user here.
            Assert.Equal("User not found.", _BeatsBL.PayBeats(new BeatsExchangeViewModel() { UserId = _Payee + 1000000, Beats = 1 }, _UserId).Error_value.ErrorText);
            // Beats left at 0 and a UserId left at 0 each count as blank.
            Assert.Equal("Beats can not be blank.", _BeatsBL.PayBeats(new BeatsExchangeViewModel() { UserId = _Payee }, _UserId).Error_value.ErrorText);
            Assert.Equal("Send to user id can not be blank.", _BeatsBL.PayBeats(new BeatsExchangeViewModel() { Beats = 1 }, _UserId).Error_value.ErrorText);
            Assert.Empty(Notifications(_Payee));
            // None of the refused calls moved any beats to the payee.
            Assert.Equal(50f, _BeatsBL.GetUserBeatsAndNotificationDetails(_Payee).Result_value.BeatsDetail.TotalBeats);
            // Paying exactly the whole balance is allowed and leaves 0.
            Assert.Equal(0f, _BeatsBL.PayBeats(new BeatsExchangeViewModel() { UserId = _Payee, Beats = 50 }, _UserId).Result_value);
        }

        [Fact]
        public void BlankRequestsAreRefusedWithTheirMessage()
        {
            long _UserId = TestData.NewUserId();

            // PageIndex is set but Filter, the beat type, is 0, so the beat type check is the one
            // that fails.
            Assert.Equal("Beat Type can not be blank.", _BeatsBL.GetBeatPassbookDetail(new CommonPagingFilterRequest<int>() { PageIndex = 1 }, _UserId).Error_value.ErrorText);
            Assert.Equal("Page index can not be blank.", _BeatsBL.GetUserNotificationList(new CommonPagingFilterRequest<NotificationRequestViewModel>(), _UserId).Error_value.ErrorText);
            // A null request gives this message, and so does a redeem request whose ItemToPromote
            // list is null, unlike the empty list that Redeem builds.
            Assert.Equal("Request parameter is not initialized properly.", _BeatsBL.GetUserNotificationList(null, _UserId).Error_value.ErrorText);
            Assert.Equal("Notification id can not be blank.", _BeatsBL.UpdateNotificationMessageSeen(new NotificationSeenRequestViewModel(), _UserId).Error_value.ErrorText);
            Assert.Equal("Request parameter is not initialized properly.", _BeatsBL.RedeemBeats(new RedeemBeatRequestModel() { RedeemBeatMasterId = 1 }, _UserId).Error_value.ErrorText);
        }
    }
}
