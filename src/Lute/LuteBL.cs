/*
 * Runs the business rules for the lute wallet. Each public method logs or validates its input,
 * then hands the call to one LuteDAL created in the constructor, which does the data work and
 * builds the CommonServiceResponse that is returned. Each validation method returns an empty
 * string when the input passes, or an error text that the caller turns into an InputValidation
 * failure without calling the data layer. A purchase fills in server-side fields, adds a random
 * transaction token and, on success, returns a payment link that ends with that token. A sell
 * inquiry that the data layer accepts sends two templated emails, one to the user and one to fixed
 * admin addresses.
 */
using PrivoRo.DataAccessLayer.Lute;
using PrivoRo.Models.Common;
using PrivoRo.Models.Lute;
using PrivoRo.Utilities;
using NLog;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Security.Cryptography;

namespace PrivoRo.BusinessLayer.Lute
{
    public class LuteBL
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// One data-access instance per LuteBL, shared by every method of this object.
        /// </summary>
        private PrivoRo.DataAccessLayer.Lute.LuteDAL _LuteDAL;
        /// <summary>
        /// Constructor
        /// </summary>      
        public LuteBL()
        {
            _LuteDAL = new PrivoRo.DataAccessLayer.Lute.LuteDAL();
        }


        /// <summary>
        /// Passes the request straight to the data layer, with no validation and no logging, unlike
        /// the wallet methods below.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<PrivoRo.Models.Beats.BeatsPassbookViewModel>>> GetPatronageLutePassbookDetail(
            CommonPagingFilterRequest<LutePassbookRequestViewModel> _Request, long UserId)
        {
            return _LuteDAL.GetPatronageLutePassbookDetail(_Request, UserId);
        }

        /// <summary>
        /// Retrieves lute wallet total
        /// </summary>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<List<LuteWalletViewModel>> GetLuteWalletTotal(long UserId)
        {
            logger.Info("Business Logic engine: GetLuteWalletTotal function called.");
            return _LuteDAL.GetLuteWalletTotal(UserId);
        }

        /// <summary>
        /// Retrieves lute wallet transactions list
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<LuteTransactionsViewModel>>> GetLuteWalletTransactionsList(CommonPagingFilterRequest<LutePassbookRequestViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetLuteWalletTransactionsList function called.");
            // Validation runs before any data access, so a null request, a zero PageIndex or a
            // missing WalletId returns a failure response and LuteDAL is never called.
            string valMsg = ValidateGetLuteWalletTransactionsList(_Request);
            if (valMsg != string.Empty)
            {
                return new CommonServiceResponse<CommonPagingResultContainer<List<LuteTransactionsViewModel>>>
                {
                    Result = (int)Result.Failure,
                    Error_value = new CommonCustomError
                    {
                        ErrorCode = (int)ServiceErrorType.InputValidation,
                        ErrorText = valMsg
                    }
                };
            }
            return _LuteDAL.GetLuteWalletTransactionsList(_Request, UserId);
        }

        /// <summary>
        /// Buys lute
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<string> BuyLute(BuyLuteViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: BuyLute function called.");
            CommonServiceResponse<string> _Result = new CommonServiceResponse<string>();
            // These fields are set by the server, not taken from the client, and they are set
            // before validation. This means ValidateBuyLute checks the ModuleId that comes from
            // UserId here.
            if (_Request != null)
            {
                _Request.TransactionType = "credit";
                _Request.ModuleType = 1;
                // With UserId 0 this sets ModuleId to 0, so validation fails with "ModuleId can
                // not be blank.".
                _Request.ModuleId = UserId;
            }
            string valMsg = ValidateBuyLute(_Request);
            if (valMsg != string.Empty)
            {
                _Result.Result = (int)Result.Failure;
                _Result.Error_value = new CommonCustomError
                {
                    ErrorCode = (int)ServiceErrorType.InputValidation,
                    ErrorText = valMsg
                };
                return _Result;
            }
            // The token is made only after validation passes and is stored on the request, so the
            // data layer receives the same value that ends the returned link.
            _Request.TransactionToken = CreateTransactionToken();
            _Result = _LuteDAL.BuyLute(_Request, UserId);
            // The payment link is added only when the data layer reports Success. In any other
            // case the DAL's response is returned unchanged with no link.
            if (_Result.Result == (int)Result.Success)
            {
                _Result.Result_value = "https://payment.shop.example/PaymentGateway/BuyLute/" + _Request.TransactionToken;
                logger.Info("Encrypted booking code: " + _Request.TransactionToken);
            }
            return _Result;
        }

        /// <summary>
        /// Produces a random, hard-to-guess token from 16 bytes of a cryptographic random
        /// generator, as 32 lowercase hex characters.
        /// </summary>
        private static string CreateTransactionToken()
        {
            byte[] bytes = new byte[16];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            // BitConverter writes bytes as dash-separated uppercase hex, so removing the dashes
            // and lowercasing gives plain hex. For example, bytes 0x0A, 0xFF become "0A-FF", then
            // "0aff".
            return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
        }

        /// <summary>
        /// Sell lute inquiry
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<string> SellLuteInquiry(SellLuteInquiryViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: SellLuteInquiry function called.");
            string _emailTo;
            string FullName;
            string WalletTitle;
            // Besides the response, the data layer returns through out parameters the user's email
            // address, full name and wallet title, which the notification needs.
            CommonServiceResponse<string> _Result = _LuteDAL.SellLuteInquiry(_Request, UserId, out _emailTo, out FullName, out WalletTitle);
            if (_Result.Result == (int)Result.Success)
            {
                // The notification's bool result is ignored, so a failed email leaves the caller's
                // Success response as it is.
                SendSellLuteNotification(_emailTo, FullName, WalletTitle, _Request.Description);
            }
            return _Result;
        }

        /// <summary>
        /// Sends sell lute notification
        /// </summary>
        /// <param name="_emailTo"></param>
        /// <param name="FullName"></param>
        /// <param name="WalletTitle"></param>
        /// <param name="Description"></param>
        /// <returns></returns>
        bool SendSellLuteNotification(string _emailTo, string FullName, string WalletTitle, string Description)
        {
            try
            {
                List<string> _To = new List<string>();
                _To.Add(_emailTo);
                string subject = string.Empty; string strBody = string.Empty; string strBodyAdmin = string.Empty; string subjectAdmin = string.Empty;
                DataSet dsEmailDesigns = new DataSet();
                // The email templates are read on every call from an XML file whose path comes
                // from the EmailContentFilePath app setting. Each row of its EmailContent table
                // holds an EmailId, a subject and a body.
                dsEmailDesigns.ReadXml(ConfigurationSettings.AppSettings["EmailContentFilePath"].ToString());
                // The row with EmailId "6" supplies the user email and the row with "7" the admin
                // email. The loop stops at the first "7" row, so a "6" row placed after it is not
                // read. If either row is missing, its subject and body stay empty strings and are
                // sent that way.
                for (int i = 0; i < dsEmailDesigns.Tables["EmailContent"].Rows.Count; i++)
                {
                    if (dsEmailDesigns.Tables["EmailContent"].Rows[i]["EmailId"].ToString() == "6")
                    {
                        subject = dsEmailDesigns.Tables["EmailContent"].Rows[i]["EmailSubject"].ToString();
                        strBody = dsEmailDesigns.Tables["EmailContent"].Rows[i]["EmailBody"].ToString();
                    }
                    if (dsEmailDesigns.Tables["EmailContent"].Rows[i]["EmailId"].ToString() == "7")
                    {
                        subjectAdmin = dsEmailDesigns.Tables["EmailContent"].Rows[i]["EmailSubject"].ToString();
                        strBodyAdmin = dsEmailDesigns.Tables["EmailContent"].Rows[i]["EmailBody"].ToString();
                        break;
                    }
                }
                // The user body gets only the name. The admin body also gets the wallet title and
                // the inquiry description in its placeholders.
                strBody = strBody.Replace("--username--", FullName);
                strBodyAdmin = strBodyAdmin.Replace("--username--", FullName);
                strBodyAdmin = strBodyAdmin.Replace("--WalletTitle--", WalletTitle);
                strBodyAdmin = strBodyAdmin.Replace("--Description--", Description);
                EmailSender _EmailSender = new EmailSender();
                // The user email's send result is discarded. The method's return value reflects
                // only the admin email sent below.
                _EmailSender.SendMailMessage(_To, null, null, subject, strBody);
                List<string> _ToAdmin = new List<string>();
                _ToAdmin.Add("info@mail.example");
                _ToAdmin.Add("admin@mail.example");
                return _EmailSender.SendMailMessage(_ToAdmin, null, null, subjectAdmin, strBodyAdmin);
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing setting, file or table, is logged and reported as
                // false instead of being thrown to SellLuteInquiry.
                logger.Error(ex);
            }
            return false;
        }

        /// <summary>
        /// Validates get lute wallet transactions list
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public string ValidateGetLuteWalletTransactionsList(CommonPagingFilterRequest<LutePassbookRequestViewModel> _Request)
        {
            if (_Request == null) { return "Request parameter is not initialized properly."; }
            // A page index of 0 is treated as not supplied.
            if (_Request.PageIndex == 0) { return "Page index can not be blank."; }
            // When Filter is null, Filter?.WalletId is null and Convert.ToInt64 turns null into 0,
            // so a missing filter gets the same message as a zero wallet id.
            if (Convert.ToInt64(_Request.Filter?.WalletId) == 0) { return "Wallet id can not be blank."; }
            return string.Empty;
        }

        /// <summary>
        /// Validate buying lute
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public string ValidateBuyLute(BuyLuteViewModel _Request)
        {
            if (_Request == null) { return "Request parameter is not initialized properly."; }
            if (_Request.WalletId == 0) { return "Wallet Id can not be blank."; }
            // Only an amount of exactly zero is rejected here.
            if (_Request.TransactionAmount == 0) { return "Transaction Amount can not be blank."; }
            // ModuleId is filled in from UserId by BuyLute before this check, so in that path this
            // test rejects a zero user id.
            if (_Request.ModuleId == 0) { return "ModuleId can not be blank."; }
            return string.Empty;
        }
    }
}
