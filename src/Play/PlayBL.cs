/*
 * Validates requests for performance records and user interest in them before passing them to
 * PlayDAL. Each public method logs its call and runs a matching private validator. Only when that
 * validator returns string.Empty does the method hand the request and the caller's user id to the
 * data layer, returning its response as is. A validation message ends the call with Result set to
 * Failure and ErrorCode set to Validation. Any exception thrown by validation or the data layer is
 * logged and reported as Failure with ErrorCode set to Exception and a fixed text. AddUserInterest
 * also sends a mobile notification after the data layer returns.
 */
using System;
using System.Collections.Generic;

using NLog;

using PrivoRo.DataAccessLayer.Play;
using PrivoRo.Models.Common;
using PrivoRo.Models.Play;

namespace PrivoRo.BusinessLayer.Play
{
    /// <summary>
    /// Holds no request state of its own; the only per-instance field is the data layer object,
    /// while the logger is static and shared by every instance.
    /// </summary>
    public class PlayBL
    {
        #region Private Members

        //private static Logger includes NLog to log all errors.
        private static Logger logger = LogManager.GetCurrentClassLogger();

        //For execuating the DAL function.
        private PlayDAL _PlayDAL = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the data layer object once per PlayBL, so every method on the same instance goes
        /// through the same PlayDAL.
        /// </summary>
        public PlayBL()
        {
            // Without this assignment each business method would throw a NullReferenceException on
            // its data layer call, and the catch block would report it as an Exception error.
            _PlayDAL = new PlayDAL();
        }

        #endregion

        #region Bussiness Methods

        /// <summary>
        /// Takes only ModuleId from the request and passes that id, not the whole request, to the
        /// data layer along with the calling user's id.
        /// </summary>
        public CommonServiceResponse<AdvancedPerformanceViewModel> GetLastVisitPerformance(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetLastVisitPerformance function called.");

            // Created up front so the validation branch and the catch block have an object to
            // fill. It is replaced by the data layer's response only when validation passes.
            CommonServiceResponse<AdvancedPerformanceViewModel> _Response = new CommonServiceResponse<AdvancedPerformanceViewModel>();

            // The validator runs inside the try, so an exception it throws (for example from a
            // Convert call) is reported as an Exception error, not a Validation error.
            try
            {
                string ValidateMsg = ValidateGetLastVisitPerformance(_Request);

                // Every validator returns string.Empty on success, and this comparison depends on
                // that. A validator returning null would be treated as a failure with a null
                // message.
                if (ValidateMsg != string.Empty)
                {
                    // Result is Failure for both validation and exception outcomes; the ErrorCode
                    // set next is what tells a caller which one happened.
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateMsg };
                    return _Response;
                }

                // On success the response comes entirely from the data layer, so its Result, Data
                // and Error_value are whatever PlayDAL set.
                _Response = _PlayDAL.GetLastVisitPerformance(_Request.ModuleId, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex); //This function will log the error.

                // If the data layer throws, _Response is still the empty object from the top of
                // the method, so only Result and Error_value carry meaning.
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting last visit detail." };
            }

            return _Response;
        }

        /// <summary>
        /// Uses ValidateGetFindPerformanceList, which rejects a null request or a null Filter, then
        /// passes the whole paging request to the data layer.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> GetFindPerformanceList(CommonPagingFilterRequest<PlayRequestViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetFindPerformanceList function called.");

            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>>();

            try
            {
                string ValidateMsg = ValidateGetFindPerformanceList(_Request);

                if (ValidateMsg != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateMsg };
                    return _Response;
                }

                _Response = _PlayDAL.GetFindPerformanceList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex); //This function will log the error.

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting play list." };
            }

            return _Response;
        }

        /// <summary>
        /// Returns a long from the data layer and may send a push notification to another user once
        /// the interest is stored.
        /// </summary>
        public CommonServiceResponse<long> AddUserInterest(PerformanceInterestViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: AddUserInterest function called.");

            CommonServiceResponse<long> _Response = new CommonServiceResponse<long>();

            try
            {
                // Requires a non-zero PlayId and InterestType; see ValidateAddUserInterest.
                string ValidateMsg = ValidateAddUserInterest(_Request);

                if (ValidateMsg != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateMsg };
                    return _Response;
                }
                // Starts at 0 so that no notification is sent unless the data layer writes an
                // owner id through the ref parameter.
                long OwnerUserId = 0;
                // The data layer must fill OwnerUserId before it returns, because the
                // notification check comes right after this call.
                _Response = _PlayDAL.AddUserInterest(_Request, UserId, ref OwnerUserId);

                // Only a positive owner id triggers a notification. 0 means the data layer gave
                // none, and negative values are ignored too. For example, an owner id of 42 sends
                // a Performance_Interest_Added notification to user 42.
                if (OwnerUserId > 0)
                {
                    // This runs after the data layer has returned. A failed send is logged by
                    // SendNotification and leaves the response as it is.
                    Utilities.PushNotification.MobileNotification.SendNotification(OwnerUserId, (int)NotificationType.Performance_Interest_Added);
                }
            }
            catch (Exception ex)
            {
                // An exception from either the data layer call or the notification call lands
                // here. In the second case _Response is already the data layer's object, and its
                // Result and Error_value are overwritten.
                logger.Error(ex); //This function will log the error.

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting last visit detail." };
            }

            return _Response;
        }

        /// <summary>
        /// Uses the same field checks as AddUserInterest but sends no notification.
        /// </summary>
        public CommonServiceResponse<bool> RemoveUserInterest(PerformanceInterestViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: RemoveUserInterest function called.");

            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                string ValidateMsg = ValidateRemoveUserInterest(_Request);

                if (ValidateMsg != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateMsg };
                    return _Response;
                }

                _Response = _PlayDAL.RemoveUserInterest(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex); //This function will log the error.

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting last visit detail." };
            }

            return _Response;
        }

        /// <summary>
        /// Takes a bare PlayRequestViewModel without the paging wrapper, and validation requires a
        /// non-zero ArtistId.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> GetLineUpList(PlayRequestViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetLineUpList function called.");

            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>>();

            try
            {
                string ValidateMsg = ValidateGetLineUpList(_Request);

                if (ValidateMsg != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateMsg };
                    return _Response;
                }

                _Response = _PlayDAL.GetLineUpList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex); //This function will log the error.

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting play list." };
            }

            return _Response;
        }

        /// <summary>
        /// Shares ValidateGetUserPerformanceList with GetUserPerformanceList, so only a null
        /// request is rejected and a null Filter still reaches the data layer.
        /// </summary>
        public CommonServiceResponse<ListPerformanceDetailViewModel> GetListPerformanceDetail(CommonPagingFilterRequest<PlayRequestViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetListPerformanceDetail function called.");

            CommonServiceResponse<ListPerformanceDetailViewModel> _Response = new CommonServiceResponse<ListPerformanceDetailViewModel>();

            try
            {
                string ValidateMsg = ValidateGetUserPerformanceList(_Request);

                if (ValidateMsg != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateMsg };
                    return _Response;
                }

                _Response = _PlayDAL.GetListPerformanceDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex); //This function will log the error.

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting play list." };
            }

            return _Response;
        }

        /// <summary>
        /// Passes the paging request to the data layer after checking only that it is not null.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> GetUserPerformanceList(CommonPagingFilterRequest<PlayRequestViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetUserPerformanceList function called.");

            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>>();

            try
            {
                string ValidateMsg = ValidateGetUserPerformanceList(_Request);

                if (ValidateMsg != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateMsg };
                    return _Response;
                }

                _Response = _PlayDAL.GetUserPerformanceList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex); //This function will log the error.

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting play list." };
            }

            return _Response;
        }

        /// <summary>
        /// The long in the response comes from PlayDAL.AddPerformance; this layer adds nothing to
        /// it.
        /// </summary>
        public CommonServiceResponse<long> AddPerformance(PerformanceViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: AddPerformance function called.");

            CommonServiceResponse<long> _Response = new CommonServiceResponse<long>();

            try
            {
                // Checks run in a fixed order and the first failure is returned. For example, a
                // request with an empty Title and DateRangeStart of 0 gets only the title message.
                string ValidateMsg = ValidateAddPerformance(_Request);

                if (ValidateMsg != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateMsg };
                    return _Response;
                }

                _Response = _PlayDAL.AddPerformance(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex); //This function will log the error.

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in adding performance." };
            }

            return _Response;
        }

        /// <summary>
        /// Validation matches AddPerformance plus a required non-zero PlayId, which is checked
        /// first.
        /// </summary>
        public CommonServiceResponse<bool> UpdatePerformance(PerformanceViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: UpdatePerformance function called.");

            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                string ValidateMsg = ValidateUpdatePerformance(_Request);

                if (ValidateMsg != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateMsg };
                    return _Response;
                }

                _Response = _PlayDAL.UpdatePerformance(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex); //This function will log the error.

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in updating performance." };
            }

            return _Response;
        }

        /// <summary>
        /// The play to delete is identified by the request's ModuleId, and a zero value is rejected
        /// with a message about the play id.
        /// </summary>
        public CommonServiceResponse<bool> DeletePerformance(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: DeletePerformance function called.");

            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                string ValidateMsg = ValidateDeletePerformance(_Request);

                if (ValidateMsg != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateMsg };
                    return _Response;
                }

                _Response = _PlayDAL.DeletePerformance(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex); //This function will log the error.

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in deleting performance." };
            }

            return _Response;
        }

        /// <summary>
        /// Only the request's ModuleId is validated; any other fields of
        /// MakePublishUnPublishRequest go to the data layer unchecked.
        /// </summary>
        public CommonServiceResponse<bool> MakePerformancePublishUnPublish(MakePublishUnPublishRequest _Request, long UserId)
        {
            logger.Info("Business Logic engine: MakePerformancePublishUnPublish function called.");

            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                string ValidateMsg = ValidateMakePerformancePublishUnPublish(_Request);

                if (ValidateMsg != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateMsg };
                    return _Response;
                }

                _Response = _PlayDAL.MakePerformancePublishUnPublish(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex); //This function will log the error.

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in updating performance publish detail." };
            }

            return _Response;
        }


        /// <summary>
        /// Only a null request is rejected, so an empty or default filter reaches the data layer
        /// unchanged.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> GetMyPerformanceList(PlayRequestViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetMyPerformanceList function called.");

            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>>();

            try
            {
                string ValidateMsg = ValidateGetMyPerformanceList(_Request);

                if (ValidateMsg != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateMsg };
                    return _Response;
                }

                _Response = _PlayDAL.GetMyPerformanceList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex); //This function will log the error.

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting play list." };
            }

            return _Response;
        }


        /// <summary>
        /// Unlike GetMyPerformanceList, this requires SearchText to be non-empty before the data
        /// layer is called.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> GetSerachMyPerformanceList(PlayRequestViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetSerachMyPerformanceList function called.");

            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>>();

            try
            {
                string ValidateMsg = ValidateGetSerachMyPerformanceList(_Request);

                if (ValidateMsg != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateMsg };
                    return _Response;
                }

                _Response = _PlayDAL.GetSerachMyPerformanceList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex); //This function will log the error.

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting play list." };
            }

            return _Response;
        }


        /// <summary>
        /// Requires a non-null Filter with a non-zero ArtistId, which is stricter than the checks
        /// in GetUserPerformanceList.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> GetUserPerformanceList_RedeemBeat(CommonPagingFilterRequest<PlayRequestViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetUserPerformanceList_RedeemBeat function called.");

            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedPerformanceViewModel>>>();

            try
            {
                string ValidateMsg = ValidateGetUserPerformanceList_RedeemBeat(_Request);

                if (ValidateMsg != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateMsg };
                    return _Response;
                }

                _Response = _PlayDAL.GetUserPerformanceList_RedeemBeat(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex); //This function will log the error.

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting play list." };
            }

            return _Response;
        }

        /// <summary>
        /// Reuses the last-visit validator, so a zero ModuleId is reported as "ModuleId can not be
        /// blank." It then passes only ModuleId and the user id to the data layer.
        /// </summary>
        public CommonServiceResponse<AdvancedPerformanceViewModel> GetPerformanceDetailForNotification(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetPerformanceDetailForNotification function called.");

            CommonServiceResponse<AdvancedPerformanceViewModel> _Response = new CommonServiceResponse<AdvancedPerformanceViewModel>();

            try
            {
                string ValidateMsg = ValidateGetLastVisitPerformance(_Request);
                if (ValidateMsg != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateMsg };
                    return _Response;
                }

                _Response = _PlayDAL.GetPerformanceDetailForNotification(_Request.ModuleId, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex); //This function will log the error.

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting last visit detail." };
            }

            return _Response;
        }

        #endregion

        #region Private Functions

        //Validate Get Find Performance List
        private string ValidateGetFindPerformanceList(CommonPagingFilterRequest<PlayRequestViewModel> _Request)
        {
            // The two null checks return the same message, so a caller cannot tell a missing
            // request from a missing Filter.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.Filter == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // An empty string, not null, signals success to the caller's comparison.
            return string.Empty;
        }

        //Validate Get Line Up List
        private string ValidateGetLineUpList(PlayRequestViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // ArtistId is read only after the null check above, so a null request never reaches
            // this line.
            if (_Request.ArtistId == 0)
            {
                return "Artist id can not be blank.";
            }

            return string.Empty;
        }

        //Validate Get My Performance List
        private string ValidateGetMyPerformanceList(PlayRequestViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            return string.Empty;
        }

        //Validate Serach My Performance List
        private string ValidateGetSerachMyPerformanceList(PlayRequestViewModel _Request)
        {
            // Null and empty SearchText both fail through IsNullOrEmpty. Whitespace-only text such
            // as "  " passes.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (string.IsNullOrEmpty(_Request.SearchText))
            {
                return "Search text can not be blank.";
            }

            return string.Empty;
        }

        //Validate Get User Performance List
        private string ValidateGetUserPerformanceList(CommonPagingFilterRequest<PlayRequestViewModel> _Request)
        {
            // Filter is not checked here, so callers of this validator may pass a paging request
            // whose Filter is null.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            return string.Empty;
        }

        //Validate Get User Performance List for Redeem Beat
        private string ValidateGetUserPerformanceList_RedeemBeat(CommonPagingFilterRequest<PlayRequestViewModel> _Request)
        {
            // The Filter null check must come before the ArtistId check below, which dereferences
            // Filter.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.Filter == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (_Request.Filter.ArtistId == 0)
            {
                return "Artist id can not be blank.";
            }

            return string.Empty;
        }

        //Validate Add Performance
        private string ValidateAddPerformance(PerformanceViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // ModuleType is converted to an int and rejected when that value is 0.
            if (Convert.ToInt32(_Request.ModuleType) == 0)
            {
                return "Module type can not be blank.";
            }

            // For Band, ModuleId must be set and non-zero; ?? 0 makes a null ModuleId fail the
            // same way as 0. For other module types ModuleId is not checked here.
            if (_Request.ModuleType == (int)ModuleTypes.Band && (_Request.ModuleId ?? 0) == 0)
            {
                return "Band id can not be blank.";
            }

            // IsNullOrEmpty rejects null and "", but a whitespace-only title passes.
            if (string.IsNullOrEmpty(_Request.Title))
            {
                return "Title can not be blank.";
            }

            // DateRangeStart and DateRangeEnd are each checked only for 0, one after the other.
            if (_Request.DateRangeStart == 0)
            {
                return "Date range start can not be blank.";
            }

            if (_Request.DateRangeEnd == 0)
            {
                return "Date range end can not be blank.";
            }

            // This is the last field check, so a request reaching string.Empty below has passed
            // every earlier rule.
            if (_Request.StartTime == 0)
            {
                return "Start time can not be blank.";
            }

            return string.Empty;
        }

        //Validate Update Performance
        private string ValidateUpdatePerformance(PerformanceViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // PlayId is checked before any other field, so an update with PlayId 0 and an empty
            // Title gets only the play id message.
            if (_Request.PlayId == 0)
            {
                return "Play id can not be blank.";
            }

            if (Convert.ToInt32(_Request.ModuleType) == 0)
            {
                return "Module type can not be blank.";
            }

            // Same Band rule as in ValidateAddPerformance: a null or 0 ModuleId fails only when
            // ModuleType is Band.
            if (_Request.ModuleType == (int)ModuleTypes.Band && (_Request.ModuleId ?? 0) == 0)
            {
                return "Band id can not be blank.";
            }

            if (string.IsNullOrEmpty(_Request.Title))
            {
                return "Title can not be blank.";
            }

            if (_Request.DateRangeStart == 0)
            {
                return "Date range start can not be blank.";
            }

            if (_Request.DateRangeEnd == 0)
            {
                return "Date range end can not be blank.";
            }

            if (_Request.StartTime == 0)
            {
                return "Start time can not be blank.";
            }

            return string.Empty;
        }

        //Validate Delete Performance
        private string ValidateDeletePerformance(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // ModuleId is converted to a long and rejected when it is 0. Because this runs inside
            // the caller's try, a failing conversion becomes an Exception error.
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "Play id can not be blank.";
            }

            return string.Empty;
        }

        //Validate Make Performance Publish / UnPublish
        private string ValidateMakePerformancePublishUnPublish(MakePublishUnPublishRequest _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Same check as in ValidateDeletePerformance; both report a zero ModuleId as a blank
            // play id.
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "Play id can not be blank.";
            }

            return string.Empty;
        }

        //Validate Get Last Visit Performance
        private string ValidateGetLastVisitPerformance(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Shared by GetLastVisitPerformance and GetPerformanceDetailForNotification, so
            // changing this rule changes both.
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }

        //Validate Add User Interest
        private string ValidateAddUserInterest(PerformanceInterestViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // PlayId must convert to a non-zero long; the InterestType check below runs only once
            // this passes.
            if (Convert.ToInt64(_Request.PlayId) == 0)
            {
                return "Play id can not be blank.";
            }

            // Any non-zero InterestType passes; this layer does not check that the value belongs
            // to a known set.
            if (Convert.ToInt32(_Request.InterestType) == 0)
            {
                return "Invalid interest type value.";
            }

            return string.Empty;
        }

        //Validate Remove User Interest
        private string ValidateRemoveUserInterest(PerformanceInterestViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Same rules and order as ValidateAddUserInterest, so both operations reject the same
            // requests.
            if (Convert.ToInt64(_Request.PlayId) == 0)
            {
                return "Play id can not be blank.";
            }

            if (Convert.ToInt32(_Request.InterestType) == 0)
            {
                return "Invalid interest type value.";
            }

            // Reached only when the request is non-null and both PlayId and InterestType are
            // non-zero.
            return string.Empty;
        }

        #endregion
    }
}
