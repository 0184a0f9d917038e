using PrivoRo.Models.Beats;
using PrivoRo.Models.Common;
using PrivoRo.Models.Lute;
using System.Collections.Generic;

namespace PrivoRo.DataAccessLayer.Lute
{
    /// <summary>
    /// Lute wallets (a lookup list) and the users' lute transactions in them. A bought credit stays pending (Status 1)
    /// until the payment site, not this code, marks it paid (Status 2); totals count paid rows only.
    /// </summary>
    public class LuteDAL
    {
        /// <summary>The wallet a user sells lute from: the lute earned from patrons.</summary>
        private const long SellWalletId = 2;

        public LuteDAL()
        {
        }

        /// <summary>
        /// The donation subscriptions the caller made as a patron (BeatType 2, OtherUserId the artist) or received as
        /// the profile's owner (BeatType 1, OtherUserId the patron), in lute per month; the Filter is not used.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<BeatsPassbookViewModel>>> GetPatronageLutePassbookDetail(CommonPagingFilterRequest<LutePassbookRequestViewModel> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<BeatsPassbookViewModel>("SELECT s.SubscriptionId AS TransactionId, CASE WHEN s.UserId = @p0 THEN 2 ELSE 1 END AS BeatType, "
                + "d.LutePerMonth AS Beats, d.Title, " + (int)CMModules.ArtistLuteSponsored + " AS ModuleType, s.ArtistProfileId AS ModuleId, "
                + "CASE WHEN s.UserId = @p0 THEN IFNULL(a.UserId, 0) ELSE s.UserId END AS OtherUserId, s.CreatedOn FROM DonationSubscription s "
                + "JOIN DonationPlan d ON d.DonationPlanId = s.DonationPlanId LEFT JOIN ArtistProfile a ON a.ArtistProfileId = s.ArtistProfileId "
                + "WHERE s.UserId = @p0 OR a.UserId = @p0 ORDER BY s.SubscriptionId DESC", _Request.PageIndex, UserId));
        }

        public CommonServiceResponse<List<LuteWalletViewModel>> GetLuteWalletTotal(long UserId)
        {
            return DbHelper.Success(DbHelper.Query<LuteWalletViewModel>("SELECT w.WalletId, w.WalletTitle, (SELECT TOTAL(CASE t.TransactionType WHEN 'credit' THEN t.TransactionAmount "
                + "ELSE -t.TransactionAmount END) FROM LuteTransaction t WHERE t.WalletId = w.WalletId AND t.UserId = @p0 AND t.Status = 2) AS TotalLute FROM LuteWallet w ORDER BY w.WalletId", UserId));
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<LuteTransactionsViewModel>>> GetLuteWalletTransactionsList(CommonPagingFilterRequest<LutePassbookRequestViewModel> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<LuteTransactionsViewModel>("SELECT TransactionId, WalletId, TransactionType, TransactionAmount, ModuleType, ModuleId, Status, CreatedOn "
                + "FROM LuteTransaction WHERE UserId = @p0 AND WalletId = @p1 ORDER BY TransactionId DESC", _Request.PageIndex, UserId, _Request.Filter.WalletId));
        }

        /// <summary>Stores the pending transaction with its token, which the payment site finds it by; Result_value is the token.</summary>
        public CommonServiceResponse<string> BuyLute(BuyLuteViewModel _Request, long UserId)
        {
            return DbHelper.Found(DbHelper.Scalar<string>("INSERT INTO LuteTransaction (UserId, WalletId, TransactionType, TransactionAmount, ModuleType, ModuleId, TransactionToken, CreatedOn) "
                + "SELECT @p0, WalletId, @p2, @p3, @p4, @p5, @p6, @p7 FROM LuteWallet WHERE WalletId = @p1 RETURNING TransactionToken",
                UserId, _Request.WalletId, _Request.TransactionType, _Request.TransactionAmount, _Request.ModuleType, _Request.ModuleId, _Request.TransactionToken, DbHelper.Now()),
                "Wallet not found.");
        }

        /// <summary>
        /// Stores the request to sell lute from the earned wallet, and gives the caller's e-mail (the primary e-mail
        /// contact, else the e-mail account's user name), full name and that wallet's title. Result_value is the inquiry id.
        /// </summary>
        public CommonServiceResponse<string> SellLuteInquiry(SellLuteInquiryViewModel _Request, long UserId, out string _emailTo, out string FullName, out string WalletTitle)
        {
            _emailTo = DbHelper.Scalar<string>("SELECT IFNULL((SELECT EmailAddress FROM UserContact WHERE UserId = @p0 AND ContactType = 1 AND IsPrimary = 1 LIMIT 1), "
                + "CASE AccountType WHEN 1 THEN UserName END) FROM Users WHERE UserId = @p0", UserId);
            FullName = DbHelper.Scalar<string>("SELECT TRIM(IFNULL(FirstName, '') || ' ' || IFNULL(LastName, '')) FROM Users WHERE UserId = @p0", UserId);
            WalletTitle = DbHelper.Scalar<string>("SELECT WalletTitle FROM LuteWallet WHERE WalletId = @p0", SellWalletId);
            return DbHelper.Success(DbHelper.Scalar<long>("INSERT INTO LuteSellInquiry (UserId, WalletId, Description, CreatedOn) VALUES (@p0, @p1, @p2, @p3) RETURNING InquiryId",
                UserId, SellWalletId, _Request.Description, DbHelper.Now()).ToString());
        }
    }
}
