/*
 * Data shapes for the Lute wallet: a wallet's total, the passbook of its transactions, a purchase
 * request carrying a transaction tied to a module row, and a free-text inquiry about selling.
 */
namespace PrivoRo.Models.Lute
{
    /// <summary>A wallet with the caller's total: paid credits less paid debits.</summary>
    public class LuteWalletViewModel
    {
        public long WalletId { get; set; }
        public string WalletTitle { get; set; }
        public float TotalLute { get; set; }
    }

    /// <summary>Status 1 pending, 2 paid; ModuleType in the CMModules numbering.</summary>
    public class LuteTransactionsViewModel
    {
        public long TransactionId { get; set; }
        public long WalletId { get; set; }
        public string TransactionType { get; set; }
        public float TransactionAmount { get; set; }
        public int ModuleType { get; set; }
        public long ModuleId { get; set; }
        public int Status { get; set; }
        public long CreatedOn { get; set; }
    }

    public class LutePassbookRequestViewModel
    {
        /// <summary>
        /// Names the wallet whose transactions the passbook lists.
        /// </summary>
        public long WalletId { get; set; }
    }

    public class BuyLuteViewModel
    {
        public long WalletId { get; set; }
        public float TransactionAmount { get; set; }
        public string TransactionType { get; set; }
        public int ModuleType { get; set; }
        /// <summary>
        /// ModuleType and ModuleId name the row the transaction is tied to, in the same way as the
        /// transaction records.
        /// </summary>
        public long ModuleId { get; set; }
        public string TransactionToken { get; set; }
    }

    public class SellLuteInquiryViewModel
    {
        public string Description { get; set; }
    }
}
