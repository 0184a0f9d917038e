/*
 * Business layer for room bookings, waiting lists and invoices. Each public entry point validates
 * where a rule exists, calls the BookingDAL created in the constructor, and returns that DAL's
 * CommonServiceResponse. A successful AddBooking turns the booking code into an encrypted payment
 * link. A successful JoinWaitingList emails the requestor and a site team, using templates from an
 * XML file. No public method here has a try/catch, so DAL or encryption exceptions reach the
 * caller; only the private email helper catches and logs.
 */
using System;
using System.Collections.Generic;


using PrivoRo.Models.Common;
using PrivoRo.Models.Booking;
using PrivoRo.Models.Login;

namespace PrivoRo.BusinessLayer.Booking
{
    public class BookingBL
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private DataAccessLayer.Booking.BookingDAL _BookingDAL;
        public BookingBL()
        {
            _BookingDAL = new DataAccessLayer.Booking.BookingDAL();
        }

        public CommonServiceResponse<string> AddBooking(BookingViewModel _Request, long UserId)
        {
            logger.Info("Booking BL: AddBooking");
            CommonServiceResponse<string> oResponse = new CommonServiceResponse<string>();
            string ValidationResult = ValidateAddBooking(_Request);
            if (ValidationResult != string.Empty)
            {
                oResponse.Result = (int)ServiceResult.Failure;
                oResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationResult };
                return oResponse;
            }

            // On success, the DAL's Result_value is treated as a booking code. It is joined to the
            // user id with an underscore, encrypted, and appended to the payment gateway address.
            // For example, code "812" with UserId 45 encrypts the text "812_45".
            oResponse = _BookingDAL.AddBooking(_Request, UserId);
            if (oResponse.Result == (int)ServiceResult.Success)
            {
                oResponse.Result_value = "https://payment.bandspace.example/PaymentGateway/Index/" + 
                                        Utilities.GenerateCryptograhy.Encrypt(oResponse.Result_value + '_' + UserId.ToString());
                logger.Info("Encrypted booking code: " + oResponse.Result_value);
            }
            return oResponse;
        }

        public CommonServiceResponse<int> JoinWaitingList(Models.BandBox.JoinBandBoxWaitingListRequestViewModel _Request, long UserId)
        {
            logger.Info("Booking BL: JoinWaitingList");
            CommonServiceResponse<int> oResponse = new CommonServiceResponse<int>();
            string ValidationResult = ValidateJoinWaitingList(_Request);
            if (ValidationResult != string.Empty)
            {
                oResponse.Result = (int)ServiceResult.Failure;
                oResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationResult };
                return oResponse;
            }

            string _emailTo, FullName, BandBox;
            // The DAL returns, through out values, the requestor's email, full name and the band
            // box name used in the emails.
            oResponse = _BookingDAL.JoinWaitingList(_Request, UserId, out _emailTo, out FullName, out BandBox);
            if (oResponse.Result == (int)ServiceResult.Success)
            {
                // Emails are sent only after a successful join. The helper's bool result is
                // ignored, so a failed email never changes the response.
                SendJoinWaitingListNotification_ToRequestor(_emailTo, FullName, BandBox, _Request.Description);
            }
            return oResponse;
        }

       /// <summary>
        /// MyBookingList
        /// </summary>
        /// <param name="BuildingId"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<List<Models.BandBox.MyRoomViewModel>> MyBookingList(int BuildingId, long UserId)
        {
            // BuildingId 0 is the only rule, and it fails with a Validation error before the DAL
            // is called; there is no logging or catch.
            if (BuildingId == 0)
            {
                return new CommonServiceResponse<List<Models.BandBox.MyRoomViewModel>>()
                {
                    Result = (int)ServiceResult.Failure,
                    Error_value = new Models.Common.CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = "Building id can not blank." }
                };
            }
            return _BookingDAL.MyBookingList(BuildingId, UserId);
        }


        public CommonServiceResponse<CommonPagingResultContainer<List<Models.Billing.MySpaceInvoiceViewModel>>> GetBandBoxInvoiceList(BandBoxInvoiceListRequestViewModel _Request, long UserId)
        {
            // No validation or logging: the request goes straight to the DAL.
            return _BookingDAL.GetBandBoxInvoiceList(_Request, UserId);
        }

        /// <summary>
        /// Sends two emails built from templates, which are read from the XML file named by the
        /// EmailContentFilePath app setting on every call. One goes to the requestor and one to the
        /// site team. Returns the site team send's result, or false after logging any exception,
        /// such as a missing setting, file or EmailContent table.
        /// </summary>
        private bool SendJoinWaitingListNotification_ToRequestor(string _emailTo, string FullName, string BandBox, string Description)
        {
            try
            {
                List<string> lstTo = new List<string>();
                lstTo.Add(_emailTo);

                string subject = string.Empty;
                string bodytext = string.Empty;
                string sendMessageBody = string.Empty;
                string subjectSiteTeam = string.Empty;

                var EmailContent = new System.Data.DataSet();
                EmailContent.ReadXml(System.Configuration.ConfigurationSettings.AppSettings["EmailContentFilePath"].ToString());
                // Rows are scanned in file order. The row with EmailId "4" gives the requestor's
                // subject and body, and the row with EmailId "5" gives the site team's. The loop
                // stops at the first "5" row, so a "4" row after it is never read. If a row is
                // absent, its subject and body stay empty strings.
                for (int j = 0; j < EmailContent.Tables["EmailContent"].Rows.Count; j++)
                {
                    if (EmailContent.Tables["EmailContent"].Rows[j]["EmailId"].ToString() == "4")
                    {
                        subject = EmailContent.Tables["EmailContent"].Rows[j]["EmailSubject"].ToString();
                        bodytext = EmailContent.Tables["EmailContent"].Rows[j]["EmailBody"].ToString();
                        
                    }
                    if (EmailContent.Tables["EmailContent"].Rows[j]["EmailId"].ToString() == "5")
                    {

                        subjectSiteTeam = EmailContent.Tables["EmailContent"].Rows[j]["EmailSubject"].ToString();
                        sendMessageBody = EmailContent.Tables["EmailContent"].Rows[j]["EmailBody"].ToString();
                        break;

                    }
                }
                // Only --username-- is filled in the requestor body. The site team body also gets
                // the band box name and description. A null replacement value simply removes its
                // placeholder.
                bodytext = bodytext.Replace("--username--", FullName);
                sendMessageBody = sendMessageBody.Replace("--username--", FullName);
                sendMessageBody = sendMessageBody.Replace("--BandBoxName--", BandBox);
                sendMessageBody = sendMessageBody.Replace("--Description--", Description);
                Utilities.EmailSender oEmail = new Utilities.EmailSender();
                // This send's result is not checked, so the method's return value reflects only
                // the site team mail.
                oEmail.SendMailMessage(lstTo, null, null, subject, bodytext);

                //sending mail to the site team.
                List<string> lstToSiteTeam = new List<string>();
                lstToSiteTeam.Add("info@bandspace.example");
                lstToSiteTeam.Add("staff.member@bandspace.example");
                return oEmail.SendMailMessage(lstToSiteTeam, null, null, subjectSiteTeam, sendMessageBody);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return false;
        }     
        #region BL Validations
        /// <summary>
        /// Checks BuildingId, RoomId, StartDate and EndDate in that order, and returns the message
        /// for the first one that is zero.
        /// </summary>
        public string ValidateAddBooking(BookingViewModel _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            if (_Request.BuildingId == 0)
                return "Booking id can not be blank.";
            if (_Request.RoomId == 0)
                return "Room id can not be blank.";
            if (_Request.StartDate == 0)
                return "Start date can not be blank.";
            if (_Request.EndDate == 0)
                return "End date can not be blank.";
            return string.Empty;
        }
        /// <summary>
        /// Only RoomId is required, so Description may be null or empty when it is passed into the
        /// email.
        /// </summary>
        public string ValidateJoinWaitingList(Models.BandBox.JoinBandBoxWaitingListRequestViewModel _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";

            if (_Request.RoomId == 0)
                return "Room id can not be blank.";

            return string.Empty;
        }
        #endregion
    }
}
