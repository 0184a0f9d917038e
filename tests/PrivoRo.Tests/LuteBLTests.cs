/*
 * Tests the lute wallet layer: wallet balances and passbook lists, patronage lute passbook
 * entries, buying lute through a payment link, and sell inquiries with their mails. Rows are
 * seeded in one of two ways: by direct SQL through Settled, or through the band and patronage
 * business layers. Results are read back through LuteBL, and through DbHelper queries where the
 * service answers with only an id or a token. Each test makes fresh users with TestData.NewUserId,
 * and the wallet test adds another user's row to show that each list is limited to the caller.
 */
using PrivoRo.BusinessLayer.Band;
using PrivoRo.BusinessLayer.Lute;
using PrivoRo.BusinessLayer.Patronage;
using PrivoRo.DataAccessLayer;
using PrivoRo.Models.Band;
using PrivoRo.Models.Beats;
using PrivoRo.Models.Common;
using PrivoRo.Models.Lute;
using PrivoRo.Models.Patronage;
using PrivoRo.Models.User;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PrivoRo.Tests
{
    public class LuteBLTests
    {
        /// <summary>
        /// Prefix that every BuyLute result is expected to start with. The text after it is the
        /// transaction token, which the purchase test looks up in LuteTransaction.
        /// </summary>
        private const string PaymentLink = "https://payment.shop.example/PaymentGateway/BuyLute/";
        private readonly LuteBL _LuteBL = new LuteBL();

        /// <summary>
        /// Builds a first-page passbook request for one wallet. WalletId 0 makes the wallet
        /// passbook return its blank-wallet error, but the patronage passbook accepts it.
        /// </summary>
        private static CommonPagingFilterRequest<LutePassbookRequestViewModel> Wallet(long WalletId)
        {
            return new CommonPagingFilterRequest<LutePassbookRequestViewModel>() { PageIndex = 1, Filter = new LutePassbookRequestViewModel() { WalletId = WalletId } };
        }

        /// <summary>Setup: only the payment site settles lute, so settled rows are inserted.</summary>
        private static void Settled(long UserId, string Type, float Amount)
        {
            // Inserts the row directly with wallet 1 and Status 2, the status the wallet total
            // counts. @p0 is used twice, so the user is also the ModuleId. CreatedOn is 0 on every
            // seeded row.
            DbHelper.Execute("INSERT INTO LuteTransaction (UserId, WalletId, TransactionType, TransactionAmount, ModuleType, ModuleId, Status, CreatedOn) VALUES (@p0, 1, @p1, @p2, 1, @p0, 2, 0)",
                UserId, Type, Amount);
        }

        [Fact]
        public void WalletsGiveTheSettledTotalAndTheirTransactions()
        {
            long _UserId = TestData.NewUserId();
            // Balance of wallet 1 is this user's credits minus debits: 100 - 30 = 70. The 500
            // credit of the other user must not count.
            Settled(_UserId, "credit", 100);
            Settled(_UserId, "debit", 30);
            Settled(TestData.NewUserId(), "credit", 500);

            List<LuteWalletViewModel> _Wallets = _LuteBL.GetLuteWalletTotal(_UserId).Result_value;
            // Both wallets are returned in id order, and wallet 2 shows 0 because nothing was
            // seeded there.
            Assert.Equal(new[] { (1L, "Bought lute", 70f), (2L, "Earned lute", 0f) }, _Wallets.Select(w => (w.WalletId, w.WalletTitle, w.TotalLute)));
            // The debit, inserted after the credit, is expected first in the passbook.
            Assert.Equal(new[] { "debit", "credit" }, _LuteBL.GetLuteWalletTransactionsList(Wallet(1), _UserId).Result_value.SearchResult.Select(t => t.TransactionType));
            Assert.Empty(_LuteBL.GetLuteWalletTransactionsList(Wallet(2), _UserId).Result_value.SearchResult);
            // Validation replaces the list with an error: WalletId 0 and a missing PageIndex each
            // give their own message.
            Assert.Equal("Wallet id can not be blank.", _LuteBL.GetLuteWalletTransactionsList(Wallet(0), _UserId).Error_value.ErrorText);
            Assert.Equal("Page index can not be blank.", _LuteBL.GetLuteWalletTransactionsList(new CommonPagingFilterRequest<LutePassbookRequestViewModel>(), _UserId).Error_value.ErrorText);
        }

        [Fact]
        public void PatronageLutePassbookShowsSubscriptionsMadeAndReceived()
        {
            long _Owner = TestData.NewUserId();
            long _Patron = TestData.NewUserId();
            PatronageBL _PatronageBL = new PatronageBL();
            long _BandId = new BandBL().AddBandDetail(new BandDetailViewModel() { CategoryId = 1, BandTitle = "Lute Band", Description = "d" }, _Owner, "ip").Result_value;
            long _ArtistProfileId = _PatronageBL.CreateUpdateArtistProfile(new CreateArtistProfileViewModel() { BandId = _BandId, Description = "d" }, _Owner).Result_value.ArtistProfileId;
            // Result_value is a list of plans; Single holds because this is the profile's only
            // plan, priced at 40 lute a month.
            long _PlanId = _PatronageBL.CreateEditDonationDetail(new DonationPlanViewModel() { ArtistProfileId = _ArtistProfileId, Title = "Silver", Description = "d", MinMonthSupport = 1, LutePerMonth = 40 }, _Owner)
                .Result_value.Single().DonationPlanId;
            // The subscription result is not checked here; only the passbook trace it leaves is
            // asserted.
            _PatronageBL.AddDonationSubscription(new BookArtistDonationViewModel() { ModuleId = _PlanId, StartDate = 100, EndDate = 200 }, _Patron);

            // For the patron the entry has BeatType 2, the plan's 40 lute, the plan title, the
            // artist profile as ModuleId and the owner as the other party.
            BeatsPassbookViewModel _Given = _LuteBL.GetPatronageLutePassbookDetail(Wallet(0), _Patron).Result_value.SearchResult.Single();
            Assert.Equal((2, 40f, "Silver", _ArtistProfileId, _Owner), (_Given.BeatType, _Given.Beats, _Given.Title, _Given.ModuleId, _Given.OtherUserId));
            // This request has no Filter at all, yet the owner still gets the mirror entry:
            // BeatType 1 with the patron as the other party.
            BeatsPassbookViewModel _Received = _LuteBL.GetPatronageLutePassbookDetail(new CommonPagingFilterRequest<LutePassbookRequestViewModel>() { PageIndex = 1 }, _Owner).Result_value.SearchResult.Single();
            Assert.Equal((1, _Patron), (_Received.BeatType, _Received.OtherUserId));
            // A user with no subscriptions gets an empty list, not an error.
            Assert.Empty(_LuteBL.GetPatronageLutePassbookDetail(Wallet(0), TestData.NewUserId()).Result_value.SearchResult);
        }

        [Fact]
        public void BuyingLuteStoresAPendingCreditAndAnswersItsPaymentLink()
        {
            long _UserId = TestData.NewUserId();

            // The request says debit and ModuleType 9, yet the stored row is asserted as credit,
            // ModuleType 1, ModuleId equal to the user and Status 1. Those fields are therefore
            // set by the service, not taken from the request.
            CommonServiceResponse<string> _Bought = _LuteBL.BuyLute(new BuyLuteViewModel() { WalletId = 1, TransactionAmount = 25, TransactionType = "debit", ModuleType = 9 }, _UserId);
            Assert.StartsWith(PaymentLink, _Bought.Result_value);
            LuteTransactionsViewModel _Pending = _LuteBL.GetLuteWalletTransactionsList(Wallet(1), _UserId).Result_value.SearchResult.Single();
            Assert.Equal(("credit", 25f, 1, _UserId, 1), (_Pending.TransactionType, _Pending.TransactionAmount, _Pending.ModuleType, _Pending.ModuleId, _Pending.Status));
            // Removing the prefix leaves the token, and that token must identify exactly the
            // pending row.
            Assert.Equal(_Pending.TransactionId, DbHelper.Scalar<long>("SELECT TransactionId FROM LuteTransaction WHERE TransactionToken = @p0", _Bought.Result_value.Substring(PaymentLink.Length)));
            // The pending 25 is not counted, so the balance stays 0 while Status is 1.
            Assert.Equal(0f, _LuteBL.GetLuteWalletTotal(_UserId).Result_value[0].TotalLute);

            // Wallet 9 is unknown and an amount of 0 is blank. User 0 is reported as a blank
            // ModuleId, matching the row above where the user is stored as ModuleId.
            Assert.Equal("Wallet not found.", _LuteBL.BuyLute(new BuyLuteViewModel() { WalletId = 9, TransactionAmount = 25 }, _UserId).Error_value.ErrorText);
            Assert.Equal("Transaction Amount can not be blank.", _LuteBL.BuyLute(new BuyLuteViewModel() { WalletId = 1 }, _UserId).Error_value.ErrorText);
            Assert.Equal("ModuleId can not be blank.", _LuteBL.BuyLute(new BuyLuteViewModel() { WalletId = 1, TransactionAmount = 1 }, 0).Error_value.ErrorText);
            // None of the failed purchases stored a row; only the first one remains.
            Assert.Single(_LuteBL.GetLuteWalletTransactionsList(Wallet(1), _UserId).Result_value.SearchResult);
        }

        [Fact]
        public void SellLuteInquiryIsStoredAndMailedToTheUserAndTheAdmins()
        {
            UserBasicInfoViewModel _User = TestData.SignUp("Mara");
            // Putting the user id in the description lets the admin mail be tied to this test's
            // inquiry.
            string _Description = "Sell 300 lute " + _User.UserID;

            CommonServiceResponse<string> _Response = _LuteBL.SellLuteInquiry(new SellLuteInquiryViewModel() { Description = _Description }, _User.UserID);
            // Result 1 marks success, and Result_value carries the new inquiry id as text, which
            // is parsed for the lookup.
            Assert.Equal(1, _Response.Result);
            // The request names no wallet, yet the row is stored under wallet 2, the wallet the
            // admin mail calls Earned lute.
            Assert.Equal(_Description, DbHelper.Scalar<string>("SELECT Description FROM LuteSellInquiry WHERE InquiryId = @p0 AND UserId = @p1 AND WalletId = 2", long.Parse(_Response.Result_value), _User.UserID));
            // The user receives a confirmation that greets them by first and last name.
            string _UserMail = TestData.LastMailTo(_User.UserName);
            Assert.Contains("We received your request to sell lute", _UserMail);
            Assert.Contains("Hello Mara Pop,", _UserMail);
            // The admin mail goes to the info address, names the admin address and the wallet
            // title, and quotes the description.
            string _AdminMail = TestData.LastMailTo("info@mail.example");
            Assert.Contains("admin@mail.example", _AdminMail);
            Assert.Contains("Mara Pop asks to sell lute from the wallet Earned lute.", _AdminMail);
            Assert.Contains(_Description, _AdminMail);
        }
    }
}
