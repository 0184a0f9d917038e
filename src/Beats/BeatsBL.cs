/*
 * Business layer for beats and notifications. Each public method checks its request with a private
 * validator, passes it to the BeatsDAL created in the constructor, and returns that DAL's
 * CommonServiceResponse. A failed validation returns Result Failure with a Validation error code
 * and the validator's message. Five of the seven public methods catch exceptions, log them through
 * the shared static NLog logger, and return Failure with an Exception code instead. RedeemBeats
 * and PayBeats send mobile push notifications, after the DAL call, to the users it reports.
 * GetUserBeatsAndNotificationDetails and GetBeatsPassbookFrontBookDetail have no catch, so their
 * exceptions reach the caller.
 */
using PrivoRo.Models.Beats;
using PrivoRo.Models.Common;
using PrivoRo.Models.Notification;
using PrivoRo.Models.User;
using PrivoRo.Utilities.PushNotification;
using System;
using System.Collections.Generic;

namespace PrivoRo.BusinessLayer.Beats
{
    public class BeatsBL
    {
        /// <summary>
        /// Static, so one logger is shared by every BeatsBL instance.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Each BeatsBL instance creates its own DAL in the constructor, and every method below
        /// goes through it.
        /// </summary>
        private DataAccessLayer.Beats.BeatsDAL _BeatsDAL;
        public BeatsBL()
        {
            _BeatsDAL = new DataAccessLayer.Beats.BeatsDAL();
        }

        #region Beats
        /// <summary>
        /// GetUserBeatsAndNotificationDetails
        /// </summary>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<BeatsAndNotificationViewModel> GetUserBeatsAndNotificationDetails(long UserId)
        {
            // Builds the dashboard view from three DAL reads: the user's beat totals, the
            // redeem-beat catalogue and the earn-beat catalogue. The totals read also returns the
            // notification counts and the app user count. There is no validation and no try/catch,
            // so Result is Success whenever all three reads return, and any DAL exception
            // propagates to the caller.
            CommonServiceResponse<BeatsAndNotificationViewModel> oResponse = new CommonServiceResponse<BeatsAndNotificationViewModel>();
            BeatsViewModel BeatsDetail = new BeatsViewModel();
            NotificationCountViewModel NotificationDetail = new NotificationCountViewModel();
            List<RedeemBeatsMasterViewModel> RedeemBeatMaster = new List<RedeemBeatsMasterViewModel>();
            List<EarnBeatsMasterViewModel> EarnBeatMaster = new List<EarnBeatsMasterViewModel>();
            int AppUsersCount = 0;
            // NotificationDetail and AppUsersCount are out parameters, so the DAL assigns them and
            // the objects created for them above are replaced before use.
            BeatsDetail = _BeatsDAL.GetUserBeatsAndNotificationDetails(UserId, out NotificationDetail, out AppUsersCount);
            RedeemBeatMaster = _BeatsDAL.GetRedeemBeatMasterDetails();
            EarnBeatMaster = _BeatsDAL.GetEarnBeatMasterDetails();

            oResponse.Result = (int)ServiceResult.Success;
            oResponse.Result_value = new BeatsAndNotificationViewModel();
            oResponse.Result_value.BeatsDetail = new BeatsViewModel();
            // Only TotalBeats and BeatsThisMonth are copied into a fresh BeatsViewModel; no other
            // property of the DAL's BeatsDetail is carried over.
            oResponse.Result_value.BeatsDetail.TotalBeats = BeatsDetail.TotalBeats;
            oResponse.Result_value.BeatsDetail.BeatsThisMonth = BeatsDetail.BeatsThisMonth;
            oResponse.Result_value.AppUsersCount = AppUsersCount;

            oResponse.Result_value.NotificationDetail = new NotificationCountViewModel();
            // The nine per-module counts are copied one by one into a new
            // NotificationCountViewModel, so only these counts reach the response.
            oResponse.Result_value.NotificationDetail.ArticleNotification = NotificationDetail.ArticleNotification;
            oResponse.Result_value.NotificationDetail.BandNotification = NotificationDetail.BandNotification;
            oResponse.Result_value.NotificationDetail.DiscussNotification = NotificationDetail.DiscussNotification;
            oResponse.Result_value.NotificationDetail.ForSaleNotification = NotificationDetail.ForSaleNotification;
            oResponse.Result_value.NotificationDetail.LearnNotification = NotificationDetail.LearnNotification;
            oResponse.Result_value.NotificationDetail.PlayNotification = NotificationDetail.PlayNotification;
            oResponse.Result_value.NotificationDetail.RecordNotification = NotificationDetail.RecordNotification;
            oResponse.Result_value.NotificationDetail.SpaceNotification = NotificationDetail.SpaceNotification;
            oResponse.Result_value.NotificationDetail.BeatNotification = NotificationDetail.BeatNotification;

            oResponse.Result_value.RedeemBeatMaster = new List<RedeemBeatsMasterViewModel>();
            // The DAL's list is assigned as is, replacing the empty list made on the line above;
            // EarnBeatMaster below is handled the same way.
            oResponse.Result_value.RedeemBeatMaster = RedeemBeatMaster;

            oResponse.Result_value.EarnBeatMaster = new List<EarnBeatsMasterViewModel>();
            oResponse.Result_value.EarnBeatMaster = EarnBeatMaster;

            return oResponse;
        }
        #region notification
        /// <summary>
        /// GetUserNotificationList
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<NotificationViewModel>>> GetUserNotificationList(CommonPagingFilterRequest<NotificationRequestViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetUserNotificationList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<NotificationViewModel>>> oResponse = new CommonServiceResponse<CommonPagingResultContainer<List<NotificationViewModel>>>();
            try
            {
                // A request without a filter gets an empty NotificationRequestViewModel before
                // validation, so the validator's module check sees a non-null Filter. A null
                // request is left for the validator to reject.
                if (_Request != null && _Request.Filter == null)
                    _Request.Filter = new NotificationRequestViewModel();
                string ValidationResult = ValidateGetUserNotificationList(_Request);
                if (ValidationResult != string.Empty)
                {
                    oResponse.Result = (int)ServiceResult.Failure;
                    oResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationResult };
                    return oResponse;
                }
                // On a valid request the whole response, paging container included, comes from the
                // DAL and replaces the local one.
                oResponse = _BeatsDAL.GetUserNotificationList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // The exception is logged in full, but callers see only the Exception error code
                // and this fixed text.
                oResponse.Result = (int)ServiceResult.Failure;
                oResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting notification list." };
            }
            return oResponse;
        }
        #endregion
        /// <summary>
        /// RedeemBeats
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<float> RedeemBeats(RedeemBeatRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: RedeemBeats function called.");
            CommonServiceResponse<float> oResponse = new CommonServiceResponse<float>();
            try
            {
                // Validation runs before the DAL, so an incomplete request never reaches the
                // redemption. For example, RedeemBeatMasterId 0 returns Failure with "Redeem beat
                // master id can not be blank."
                string ValidationResult = ValidateRedeemBeats(_Request);
                if (ValidationResult != string.Empty)
                {
                    oResponse.Result = (int)ServiceResult.Failure;
                    oResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationResult };
                    return oResponse;
                }
                string UserIds = string.Empty;
                int NotificationId = 0;
                // Besides the response, the DAL reports through out values a comma-separated list
                // of users to notify and the notification id to push to them.
                oResponse = _BeatsDAL.RedeemBeats(_Request, UserId, out UserIds, out NotificationId);
                // Pushes are sent only after the DAL call returns, because both the recipients and
                // the notification id come from it. If the DAL throws, the catch runs and no one
                // is notified. An empty list sends nothing.
                if (UserIds != string.Empty)
                {
                    logger.Info(UserIds);
                    // Each id is parsed with Convert.ToInt64; empty entries, such as one a trailing
                    // comma leaves, are skipped.
                    foreach (var Id in UserIds.Split(',', StringSplitOptions.RemoveEmptyEntries))
                    {
                        // Pushes go one by one; a failed one is logged by SendNotification, and the
                        // remaining users are still notified.
                        MobileNotification.SendNotification(Convert.ToInt64(Id), NotificationId);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // The redeem error message is generic; the details exist only in the log entry
                // written just above.
                oResponse.Result = (int)ServiceResult.Failure;
                oResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error occurred." };
            }
            return oResponse;
        }

        /// <summary>
        /// Exchanges beats with the user named in the request's UserId, which the validator calls
        /// the send-to user, through the DAL. It then pushes a RECEIVE_BEAT notification to the
        /// recipient id the DAL reports.
        /// </summary>
        public CommonServiceResponse<float> PayBeats(BeatsExchangeViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: PayBeats function called.");
            CommonServiceResponse<float> oResponse = new CommonServiceResponse<float>();
            try
            {
                // For example, a request with UserId 17 and Beats 0 fails with "Beats can not be
                // blank." before the DAL is called.
                string ValidationResult = ValidatePayBeats(_Request);
                if (ValidationResult != string.Empty)
                {
                    oResponse.Result = (int)ServiceResult.Failure;
                    oResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationResult };
                    return oResponse;
                }
                long UserId_ToSendNotification = 0;
                // The recipient id comes back as an out value; the DAL assigns it, whatever the
                // initial 0.
                oResponse = _BeatsDAL.PayBeats(_Request, UserId, out UserId_ToSendNotification);

                // The push goes out only for a positive id, so 0 or a negative id sends nothing.
                // Unlike RedeemBeats, the second argument is the RECEIVE_BEAT type constant rather
                // than a notification id returned by the DAL.
                if (UserId_ToSendNotification > 0)
                    MobileNotification.SendNotification(UserId_ToSendNotification, (int)Constants.NOTIFICATION_TYPE.RECEIVE_BEAT);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                oResponse.Result = (int)ServiceResult.Failure;
                oResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error occurred." };
            }
            return oResponse;
        }

        /// <summary>
        /// GetBeatPassbookDetail
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<BeatsPassbookViewModel>>> GetBeatPassbookDetail(CommonPagingFilterRequest<int> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetBeatPassbookDetail function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<BeatsPassbookViewModel>>> oResponse = new CommonServiceResponse<CommonPagingResultContainer<List<BeatsPassbookViewModel>>>();
            try
            {
                // Here the request's Filter is a plain int used as the beat type. For example,
                // PageIndex 2 with Filter 0 fails with "Beat Type can not be blank."
                string ValidationResult = ValidateGetBeatPassbookDetail(_Request);
                if (ValidationResult != string.Empty)
                {
                    oResponse.Result = (int)ServiceResult.Failure;
                    oResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationResult };
                    return oResponse;
                }
                // The paged passbook rows and the paging data come entirely from the DAL.
                oResponse = _BeatsDAL.GetBeatPassbookDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                oResponse.Result = (int)ServiceResult.Failure;
                oResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error occurred." };
            }
            return oResponse;
        }

        /// <summary>
        /// Pass-through with no validation, logging or catch. The DAL's int result and both totals,
        /// returned as out parameters, go straight to the caller, and any exception propagates.
        /// </summary>
        public int GetBeatsPassbookFrontBookDetail(long UserId, out float TotalEarnedBeats, out float TotalSpendBeats)
        {
            return _BeatsDAL.GetBeatsPassbookFrontBookDetail(UserId, out TotalEarnedBeats, out TotalSpendBeats);
        }

        /// <summary>
        /// UpdateNotificationMessageSeen
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<bool> UpdateNotificationMessageSeen(NotificationSeenRequestViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: UpdateNotificationMessageSeen function called.");
            CommonServiceResponse<bool> oResponse = new CommonServiceResponse<bool>();
            try
            {
                string ValidationResult = ValidateUpdateNotificationMessageSeen(_Request);
                if (ValidationResult != string.Empty)
                {
                    oResponse.Result = (int)ServiceResult.Failure;
                    oResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationResult };
                    return oResponse;
                }
                // Only the NotificationId from the request reaches the DAL, together with the
                // caller's UserId.
                oResponse = _BeatsDAL.UpdateNotificationMessageSeen(_Request.NotificationId, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                oResponse.Result = (int)ServiceResult.Failure;
                oResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in updating the notification seen info." };
            }
            return oResponse;
        }
        #endregion

        #region BL Validations
        /// <summary>
        /// ValidateGetUserNotificationList
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateGetUserNotificationList(CommonPagingFilterRequest<NotificationRequestViewModel> _Request)
        {
            // Each validator returns the first failing rule's message, or string.Empty when all
            // rules pass. Callers compare the result with string.Empty, so any non-empty string
            // means failure.
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            // PageIndex 0 counts as missing; every other value, negatives included, passes.
            if (_Request.PageIndex == 0)
                return "Page index can not be blank.";
            // GetUserNotificationList fills a missing Filter before calling here, so Filter is
            // non-null at this point for requests that come through it.
            if (_Request.Filter.Equals(null))
                return "Module can not be blank.";
            return string.Empty;
        }
        /// <summary>
        /// ValidateRedeemBeats
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateRedeemBeats(RedeemBeatRequestModel _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            if (_Request.RedeemBeatMasterId == 0)
                return "Redeem beat master id can not be blank.";

            // ItemToPromote must be non-null but may be empty; an empty list passes because the
            // loop below never runs.
            if (_Request.ItemToPromote == null)
                return "Request parameter is not initialized properly.";
            // Items are checked in order and the first bad one stops validation. For example,
            // items (ModuleId 5, ModuleType 1) and (0, 2) fail on the second with "ModuleId can
            // not be blank."
            foreach (ItemToPromoteViewModel oitem in _Request.ItemToPromote)
            {
                if (oitem.ModuleId == 0)
                    return "ModuleId can not be blank.";
                if (oitem.ModuleType == 0)
                    return "Module type can not be blank.";
            }


            return string.Empty;
        }
        private string ValidatePayBeats(BeatsExchangeViewModel _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            // Only exact zeros are rejected here, so any non-zero Beats value passes, negatives
            // included.
            if (_Request.UserId == 0)
                return "Send to user id can not be blank.";
            if (_Request.Beats == 0)
                return "Beats can not be blank.";


            return string.Empty;
        }

        /// <summary>
        /// ValidateGetBeatPassbookDetail
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateGetBeatPassbookDetail(CommonPagingFilterRequest<int> _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            if (_Request.PageIndex == 0)
                return "Page index can not be blank.";
            // The int Filter must be non-zero to select a beat type.
            if (_Request.Filter == 0)
                return "Beat Type can not be blank.";
            return string.Empty;
        }

        /// <summary>
        /// ValidateUpdateNotificationMessageSeen
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateUpdateNotificationMessageSeen(NotificationSeenRequestViewModel _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            // Convert.ToInt64 turns a null value into 0, so a missing id fails here just as an
            // explicit 0 does.
            if (Convert.ToInt64(_Request.NotificationId) == 0)
                return "Notification id can not be blank.";
            return string.Empty;
        }
        #endregion
    }
}
