/*
 * Handles the business rules for spaces: listing and searching, favourites, adding, updating,
 * deleting and publishing, meeting scheduling, and the redeem-beat list. Each public method logs
 * the call and runs a private validator on the request. If the validator returns a message, the
 * method returns a Failure response with a Validation error code and never reaches the data layer.
 * Otherwise it passes the request and user id to the matching SpaceDAL method and returns that
 * response. Exceptions are logged and become a Failure response with an Exception code. Some
 * validators change the request, so validation must come first.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NLog;
using PrivoRo.Models.Common;
using PrivoRo.Models.Space;
using PrivoRo.DataAccessLayer.Space;
using PrivoRo.Utilities.PushNotification;

namespace PrivoRo.BusinessLayer.Space
{
    /// <summary>
    /// Each instance holds one data-access object, which all the public methods share. The class
    /// keeps no other state between calls, so a call's result depends only on its arguments and
    /// what SpaceDAL returns.
    /// </summary>
    public class SpaceBL
    {
        #region Object creation

        /// <summary>
        /// Set in the constructor and used by every public method. It is this class's only route to
        /// stored space data.
        /// </summary>
        SpaceDAL _SpaceDAL = null;

        /// <summary>
        /// Each SpaceBL builds its own SpaceDAL, so two business objects never share a data-access
        /// instance.
        /// </summary>
        public SpaceBL()
        {
            _SpaceDAL = new SpaceDAL();
        }

        #endregion

        #region public methods

        
        /// <summary>
        /// last space detail user visited.
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<AdvancedSpaceViewModel> GetLastVisitSpaceDetail(ModuleIdRequestModel _Request, long UserId)
        {
            // The entry is logged before validation, so it appears even for requests that are
            // rejected a few lines later.
            logger.Info("Business Logic engine: GetLastVisitSpaceDetail function called.");
            // Starts as an empty response. It is the object returned when validation fails, or
            // when an exception is thrown before the data layer supplies a replacement.
            CommonServiceResponse<AdvancedSpaceViewModel> objCommonServiceResponse = new CommonServiceResponse<AdvancedSpaceViewModel>();
            try
            {
                // The validator returns string.Empty when the request passes and a user-facing
                // message otherwise. Here that means a null request or a ModuleId that converts to
                // zero.
                string returnValue = ValidateGetLastVisitSpaceDetail(_Request);
                              
                // Any non-empty text counts as failure. The text becomes ErrorText, and ErrorCode
                // records that it was a validation problem rather than an exception.
                if (returnValue != string.Empty)
                {
                    objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                    objCommonServiceResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = returnValue };
                    // Returning here skips the data layer entirely, so a rejected request does no
                    // database work.
                    return objCommonServiceResponse;
                }

                // The local response is replaced with the one the data layer builds. On this path
                // Result, data and any error all come from SpaceDAL.
                objCommonServiceResponse = _SpaceDAL.GetLastVisitSpaceDetail(_Request, UserId);

            }
            catch (Exception ex)
            {
                // The exception is only logged. The caller gets the fixed text below, not the
                // exception message.
                logger.Error(ex);

                // Result and Error_value are overwritten on whatever object the variable holds
                // when the exception is thrown. Any other fields on that object are left as they
                // were.
                objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                objCommonServiceResponse.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting space detail." };
            }

            // Every path ends here with a response: the one from the data layer, the early
            // validation failure above, or the one marked by the catch.
            return objCommonServiceResponse;
        }

        /// <summary>
        /// find space list.
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>> GetFindSpaceList(CommonPagingFilterRequest<SpaceFilterViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetFindSpaceList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>> objCommonServiceResponse = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>>();
            try
            {
                // Besides checking PageIndex and Filter, this validator creates a default
                // GeoLocation when none was sent. SpaceDAL therefore always receives a non-null
                // Filter.UserLocation.
                string returnValue = ValidateGetFindSpaceList(_Request);
                if (returnValue != string.Empty)
                {
                    objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                    objCommonServiceResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = returnValue };
                    return objCommonServiceResponse;
                }

                // Only reached with a non-null request and Filter and a PageIndex other than zero.
                objCommonServiceResponse = _SpaceDAL.GetFindSpaceList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                objCommonServiceResponse.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting space list." };
            }

            return objCommonServiceResponse;
        }

        /// <summary>
        /// this method filter out the some value bases on particular filter 
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>> GetFindSpaceListByFilter(CommonPagingFilterRequest<SpaceFilterViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetFindSpaceListByFilter function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>> objCommonServiceResponse = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>>();
            try
            {
                // Uses the same checks and the same UserLocation default as GetFindSpaceList. The
                // two methods differ only in which SpaceDAL query they run.
                string returnValue = ValidateGetFindSpaceListByFilter(_Request);
                if (returnValue != string.Empty)
                {
                    objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                    objCommonServiceResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = returnValue };
                    return objCommonServiceResponse;
                }

                objCommonServiceResponse = _SpaceDAL.GetFindSpaceListByFilter(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                objCommonServiceResponse.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting space list." };
            }

            return objCommonServiceResponse;
        }

        /// <summary>
        /// add space to favorite list.
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <param name="IPAddress"></param>
        /// <returns></returns>
        public CommonServiceResponse<long> AddSpaceToFavouriteList(ModuleIdRequestModel _Request, long UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: AddSpaceToFavouriteList function called.");
            CommonServiceResponse<long> objCommonServiceResponse = new CommonServiceResponse<long>();
            try
            {
                // Checks only that ModuleId converts to a nonzero value. Whether that space exists
                // is left to the data layer.
                string returnValue = ValidateAddSpaceToFavouriteList(_Request);
                if (returnValue != string.Empty)
                {
                    objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                    objCommonServiceResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = returnValue };
                    return objCommonServiceResponse;
                }

                // IPAddress is passed through untouched. This layer neither checks it nor records
                // it.
                objCommonServiceResponse = _SpaceDAL.AddSpaceToFavouriteList(_Request, UserId, IPAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                objCommonServiceResponse.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in adding space to favorite list." };
            }

            return objCommonServiceResponse;
        }

        /// <summary>
        /// remove space to favorite list.
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <param name="IPAddress"></param>
        /// <returns></returns>
        public CommonServiceResponse<bool> RemoveSpaceFromFavouriteList(ModuleIdRequestModel _Request, long UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: RemoveSpaceFromFavouriteList function called.");
            CommonServiceResponse<bool> objCommonServiceResponse = new CommonServiceResponse<bool>();
            try
            {
                // Same rules as adding a favourite: a non-null request and a nonzero ModuleId.
                string returnValue = ValidateRemoveSpaceFromFavouriteList(_Request);
                if (returnValue != string.Empty)
                {
                    objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                    objCommonServiceResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = returnValue };
                    return objCommonServiceResponse;
                }

                objCommonServiceResponse = _SpaceDAL.RemoveSpaceFromFavouriteList(_Request, UserId, IPAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                objCommonServiceResponse.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in removing space from favorite list." };
            }

            return objCommonServiceResponse;
        }

        /// <summary>
        /// Returns a page of spaces for the given UserId. The string Filter goes to the data layer
        /// without being inspected here.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>> GetUserSpaceList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetUserSpaceList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>> objCommonServiceResponse = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>>();
            try
            {
                // Rejects a null request or a PageIndex equal to zero.
                string returnValue = ValidateGetUserSpaceList(_Request);
                if (returnValue != string.Empty)
                {
                    objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                    objCommonServiceResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = returnValue };
                    return objCommonServiceResponse;
                }

                objCommonServiceResponse = _SpaceDAL.GetUserSpaceList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                objCommonServiceResponse.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting space detail." };
            }

            return objCommonServiceResponse;
        }
        public CommonServiceResponse<long> AddSpace(SpaceViewModel _Request, long UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: AddSpace function called.");
            CommonServiceResponse<long> objCommonServiceResponse = new CommonServiceResponse<long>();
            try
            {
                // Besides checking the request, this validator copies each rent entry's Price into
                // the flat Rent and CurrencyId fields. SpaceDAL.AddSpace receives those fields
                // already filled; if this call is removed or moved after the data-layer call, they
                // reach it unset.
                string returnValue = ValidateAddSpace(_Request);
                if (returnValue != string.Empty)
                {
                    objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                    objCommonServiceResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = returnValue };
                    return objCommonServiceResponse;
                }

                // The long result comes straight from SpaceDAL.AddSpace. This layer does not
                // change it.
                objCommonServiceResponse = _SpaceDAL.AddSpace(_Request, UserId, IPAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                objCommonServiceResponse.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in adding space detail." };
            }

            return objCommonServiceResponse;
        }

        public CommonServiceResponse<bool> UpdateSpace(SpaceViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: UpdateSpace function called.");
            CommonServiceResponse<bool> objCommonServiceResponse = new CommonServiceResponse<bool>();
            try
            {
                // Applies the AddSpace rules plus a nonzero SpaceId, and performs the same
                // Price-to-Rent copying.
                string returnValue = ValidateUpdateSpace(_Request);
                if (returnValue != string.Empty)
                {
                    objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                    objCommonServiceResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = returnValue };
                    return objCommonServiceResponse;
                }

                objCommonServiceResponse = _SpaceDAL.UpdateSpace(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                objCommonServiceResponse.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in updating space detail." };
            }

            return objCommonServiceResponse;
        }

        public CommonServiceResponse<bool> DeleteSpace(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: DeleteSpace function called.");
            CommonServiceResponse<bool> objCommonServiceResponse = new CommonServiceResponse<bool>();
            try
            {
                // A ModuleId that converts to zero stops here. Any other value goes to the data
                // layer, which decides the outcome.
                string returnValue = ValidateDeleteSpace(_Request);
                if (returnValue != string.Empty)
                {
                    objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                    objCommonServiceResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = returnValue };
                    return objCommonServiceResponse;
                }

                objCommonServiceResponse = _SpaceDAL.DeleteSpace(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                objCommonServiceResponse.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in updating space detail." };
            }

            return objCommonServiceResponse;
        }

        /// <summary>
        /// make publish and unpublish
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<bool> MakeSpacePublishUnPublish(MakePublishUnPublishRequest _Request, long UserId)
        {
            logger.Info("Business Logic engine: MakeSpacePublishUnPublish function called.");
            CommonServiceResponse<bool> objCommonServiceResponse = new CommonServiceResponse<bool>();
            try
            {
                // Reads only ModuleId. The rest of the request goes to the data layer as sent.
                string returnValue = ValidateMakeSpacePublishUnPublish(_Request);
                if (returnValue != string.Empty)
                {
                    objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                    objCommonServiceResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = returnValue };
                    return objCommonServiceResponse;
                }

                objCommonServiceResponse = _SpaceDAL.MakeSpacePublishUnPublish(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                objCommonServiceResponse.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in updating space publish detail." };
            }

            return objCommonServiceResponse;
        }

        /// <summary>
        /// Favourite space list.
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>> GetFavouriteSpaceList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetFavouriteSpaceList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>> objCommonServiceResponse = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>>();
            try
            {
                // Uses the same validator as GetUserSpaceList, so the same two rules apply: a
                // non-null request and a PageIndex other than zero.
                string returnValue = ValidateGetUserSpaceList(_Request);
                if (returnValue != string.Empty)
                {
                    objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                    objCommonServiceResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = returnValue };
                    return objCommonServiceResponse;
                }

                objCommonServiceResponse = _SpaceDAL.GetFavouriteSpaceList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                objCommonServiceResponse.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting space list." };
            }

            return objCommonServiceResponse;
        }

        /// <summary>
        /// ScheduleMeetingForSpace
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<long> ScheduleMeetingForSpace(CreateSpaceScheduleMeetingViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: ScheduleMeetingForSpace function called.");
            CommonServiceResponse<long> objCommonServiceResponse = new CommonServiceResponse<long>();
            try
            {
                // Requires SpaceId, SpaceTitle and ScheduleDate, plus at least one of
                // EmailContactId or PhoneContactId.
                string returnValue = ValidateScheduleMeetingForSpace(_Request);
                if (returnValue != string.Empty)
                {
                    objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                    objCommonServiceResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = returnValue };
                    return objCommonServiceResponse;
                }

                // Zero means there is no one to notify. The data layer may set it through the out
                // parameter below.
                long CreatorUserId = 0;
                objCommonServiceResponse = _SpaceDAL.ScheduleMeetingForSpace(_Request, UserId, out CreatorUserId);

                // A notification is sent only when the data layer reports a positive creator id. A
                // zero or negative id skips it without any message.
                if (CreatorUserId > 0)
                {
                    // The send is inside the try block. If it throws, the catch marks the response
                    // returned by SpaceDAL as failed, even though the data-layer call itself had
                    // already returned.
                    MobileNotification.SendNotification(CreatorUserId, (int)NotificationType.VisitAppointmentCreated);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                objCommonServiceResponse.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in schedule meeting." };
            }

            return objCommonServiceResponse;
        }

        /// <summary>
        /// GetSuggestedDateTimeForMeeting
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<List<int>> GetSuggestedDateTimeForMeeting(ScheduleMeetingRequestViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetSuggestedDateTimeForMeeting function called.");
            CommonServiceResponse<List<int>> objCommonServiceResponse = new CommonServiceResponse<List<int>>();
            try
            {
                // Only a nonzero SpaceId is required. No date is needed to ask for suggestions.
                string returnValue = ValidateGetSuggestedDateTimeForMeeting(_Request);
                if (returnValue != string.Empty)
                {
                    objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                    objCommonServiceResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = returnValue };
                    return objCommonServiceResponse;
                }

                objCommonServiceResponse = _SpaceDAL.GetSuggestedDateTimeForMeeting(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                objCommonServiceResponse.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in schedule meeting." };
            }

            return objCommonServiceResponse;
        }

        /// <summary>
        /// GetAvailableTimeForSelectedDate
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<List<int>> GetAvailableTimeForSelectedDate(ScheduleMeetingRequestViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetAvailableTimeForSelectedDate function called.");
            CommonServiceResponse<List<int>> objCommonServiceResponse = new CommonServiceResponse<List<int>>();
            try
            {
                // Unlike the suggestion call, this one also requires a nonzero SelectedDate.
                string returnValue = ValidateGetAvailableTimeForSelectedDate(_Request);
                if (returnValue != string.Empty)
                {
                    objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                    objCommonServiceResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = returnValue };
                    return objCommonServiceResponse;
                }

                objCommonServiceResponse = _SpaceDAL.GetAvailableTimeForSelectedDate(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                objCommonServiceResponse.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in schedule meeting." };
            }

            return objCommonServiceResponse;
        }

        /// <summary>
        /// GetSpaceDetailNotificationWithMeetingId
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<AdvancedSpaceViewModel> GetSpaceDetailNotificationWithMeetingId(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetSpaceDetailNotificationWithMeetingId function called.");
            CommonServiceResponse<AdvancedSpaceViewModel> objCommonServiceResponse = new CommonServiceResponse<AdvancedSpaceViewModel>();
            try
            {
                // This validator checks SubModuleId rather than ModuleId and reports it as the
                // meeting id.
                string returnValue = ValidateGetSpaceDetailNotificationWithMeetingId(_Request);

                if (returnValue != string.Empty)
                {
                    objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                    objCommonServiceResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = returnValue };
                    return objCommonServiceResponse;
                }

                objCommonServiceResponse = _SpaceDAL.GetSpaceDetailNotificationWithMeetingId(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                objCommonServiceResponse.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting space detail." };
            }

            return objCommonServiceResponse;
        }

        /// <summary>
        /// Get space list by userid for redeembeat screen.
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>> GetUserSpaceList_RedeemBeat(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetUserSpaceList_RedeemBeat function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>> objCommonServiceResponse = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedSpaceViewModel>>>();
            try
            {
                // Besides checking PageIndex, this validator rejects a null Filter, because the
                // Filter text may carry the user id to look up.
                string returnValue = ValidateGetUserSpaceList_RedeemBeat(_Request);
                if (returnValue != string.Empty)
                {
                    objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                    objCommonServiceResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = returnValue };
                    return objCommonServiceResponse;
                }

                if (_Request.Filter != null)
                {
                    // A non-empty Filter is parsed as a 64-bit user id and used instead of the
                    // caller's UserId. For example, Filter "42" lists the spaces of user 42,
                    // whoever is calling.
                    if (!string.IsNullOrEmpty(_Request.Filter))
                    {
                        // Text that is not a valid Int64 makes Convert.ToInt64 throw. The catch
                        // below then returns the generic space-list error with the Exception code.
                        objCommonServiceResponse = _SpaceDAL.GetUserSpaceList_RedeemBeat(_Request, Convert.ToInt64(_Request.Filter));
                    }
                    else
                    {
                        // An empty Filter falls back to the caller's own UserId.
                        objCommonServiceResponse = _SpaceDAL.GetUserSpaceList_RedeemBeat(_Request, UserId);
                    }
                }
                else
                {
                    // A null Filter also uses the caller's own UserId.
                    objCommonServiceResponse = _SpaceDAL.GetUserSpaceList_RedeemBeat(_Request, UserId);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                objCommonServiceResponse.Result = (int)ServiceResult.Failure;
                objCommonServiceResponse.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting space list." };
            }

            return objCommonServiceResponse;
        }

        #endregion

        #region private methods for validation only

        /// <summary>
        /// Used by both GetUserSpaceList and GetFavouriteSpaceList. Only a PageIndex of exactly
        /// zero is rejected; any other value passes, negative ones included.
        /// </summary>
        private string ValidateGetUserSpaceList(CommonPagingFilterRequest<string> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failing rule's message is returned. A request
        /// with several problems reports only the earliest one.
        /// </summary>
        private string ValidateAddSpace(SpaceViewModel _Request)
        {

            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // LocationId is converted to a 64-bit integer, and a result of zero is rejected as
            // missing.
            if (Convert.ToInt64(_Request.LocationId) == 0)
            {
                return "Location can not be blank.";
            }
            if (string.IsNullOrEmpty(_Request.Title))
            {
                return "Title can not be blank.";
            }
            // This null check must come before the count, so that Count() is never called on a
            // null collection.
            if (_Request.RentDetail == null)
            {
                return "Rent details can not be blank.";
            }
            // Exactly 16 entries are required; 15 or 17 both fail with this message. Count() walks
            // the whole sequence when it is not a collection.
            if (_Request.RentDetail.Count() != 16)
            {
                return "Please enter all 4 type rent detail.";
            }

            // Runs only after every check has passed, so a rejected request is left unchanged by
            // this validator.
            foreach (var rent in _Request.RentDetail)
            {
                // Each entry's Price is flattened: Amount goes into Rent, and the Currency value
                // cast to int goes into CurrencyId. A null Price on any entry throws here, and the
                // caller's catch then returns its generic add or update error.
                rent.Rent = rent.Price.Amount;
                rent.CurrencyId = (int)rent.Price.Currency;
            }

            return string.Empty;
        }

        /// <summary>
        /// Follows ValidateAddSpace with one extra SpaceId check, placed before the location check.
        /// The rent checks and the copying step are the same in both.
        /// </summary>
        private string ValidateUpdateSpace(SpaceViewModel _Request)
        {

            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            // SpaceId is converted to a 64-bit integer, and zero is treated as missing, as
            // LocationId is below.
            if (Convert.ToInt64(_Request.SpaceId) == 0)
            {
                return "SpaceId can not be blank.";
            }
            if (Convert.ToInt64(_Request.LocationId) == 0)
            {
                return "Location can not be blank.";
            }
            if (string.IsNullOrEmpty(_Request.Title))
            {
                return "Title can not be blank.";
            }
            if (_Request.RentDetail == null)
            {
                return "Rent details can not be blank.";
            }
            if (_Request.RentDetail.Count() != 16)
            {
                return "Please enter all 4 type rent detail.";
            }

            // Runs only after every check has passed. This copies the rent fields exactly as
            // ValidateAddSpace does, so SpaceDAL.UpdateSpace receives Rent and CurrencyId already
            // set.
            foreach (var rent in _Request.RentDetail)
            {
                rent.Rent = rent.Price.Amount;
                rent.CurrencyId = (int)rent.Price.Currency;
            }

            return string.Empty;
        }

        /// <summary>
        /// ValidateDeleteSpace
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateDeleteSpace(ModuleIdRequestModel _Request)
        {

            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }
            return string.Empty;
        }
        /// <summary>
        /// make space to publish and unpublish
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateMakeSpacePublishUnPublish(MakePublishUnPublishRequest _Request)
        {

            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks run in this order: request, PageIndex, Filter. UserLocation is filled in only
        /// after they pass, so a request that fails earlier is not changed.
        /// </summary>
        private string ValidateGetFindSpaceList(CommonPagingFilterRequest<SpaceFilterViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            if (_Request.Filter == null)
            {
                return "Filter parameter is not initialized properly.";
            }

            // A missing location is replaced with a new GeoLocation rather than rejected, so
            // callers may leave it out.
            if (_Request.Filter.UserLocation == null)
            {
                _Request.Filter.UserLocation = new GeoLocation();
            }

            return string.Empty;
        }


        /// <summary>
        /// for find space list by filter by space supplier.
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateGetFindSpaceListByFilter(CommonPagingFilterRequest<SpaceFilterViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            if (_Request.Filter == null)
            {
                return "Filter parameter is not initialized properly.";
            }

            if (_Request.Filter.UserLocation == null)
            {
                _Request.Filter.UserLocation = new GeoLocation();
            }

            return string.Empty;
        }

        /// <summary>
        /// Here ModuleId carries the space id, which is why the message names SpaceId.
        /// </summary>
        private string ValidateGetLastVisitSpaceDetail(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "SpaceId can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Only ModuleId is checked. A zero value stops the favourite from being added.
        /// </summary>
        private string ValidateAddSpaceToFavouriteList(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Same two rules as ValidateAddSpaceToFavouriteList, checked in the same order.
        /// </summary>
        private string ValidateRemoveSpaceFromFavouriteList(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Differs from ValidateGetUserSpaceList only in also rejecting a null Filter.
        /// GetUserSpaceList_RedeemBeat then reads the Filter text as a possible user id.
        /// </summary>
        private string ValidateGetUserSpaceList_RedeemBeat(CommonPagingFilterRequest<string> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }
            if (_Request.Filter == null)
            {
                return "Filter parameter is not initialized properly.";
            }

            return string.Empty;
        }

        private string ValidateScheduleMeetingForSpace(CreateSpaceScheduleMeetingViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            // SpaceId is compared with zero directly, without the Convert.ToInt64 step used by the
            // ModuleId validators.
            if (_Request.SpaceId == 0)
            {
                return "Space id can not be blank.";
            }

            // Both null and empty titles fail. A title made only of spaces passes.
            if (string.IsNullOrEmpty(_Request.SpaceTitle))
            {
                return "Space title can not be blank.";
            }

            // ScheduleDate is a numeric field, and zero counts as not set.
            if (_Request.ScheduleDate == 0)
            {
                return "Schedule date can not be blank.";
            }

            // Fails only when both contact ids are zero. For example, EmailContactId 0 with
            // PhoneContactId 5 passes, and so does 3 with 0.
            if (_Request.EmailContactId == 0 && _Request.PhoneContactId == 0)
            {
                return "Email and phone both can not be blank. Please select at least one.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Only SpaceId is required. Both the request check and the SpaceId check return before the
        /// data layer is reached.
        /// </summary>
        private string ValidateGetSuggestedDateTimeForMeeting(ScheduleMeetingRequestViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (_Request.SpaceId == 0)
            {
                return "Space id can not be blank.";
            }
            return string.Empty;
        }

        private string ValidateGetAvailableTimeForSelectedDate(ScheduleMeetingRequestViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (_Request.SpaceId == 0)
            {
                return "Space id can not be blank.";
            }
            // SelectedDate is numeric, and zero counts as no date chosen.
            if (_Request.SelectedDate == 0)
            {
                return "Date can not be blank.";
            }
            return string.Empty;
        }

        /// <summary>
        /// Validates a lookup by meeting id rather than by space id.
        /// </summary>
        private string ValidateGetSpaceDetailNotificationWithMeetingId(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            // SubModuleId is converted to a 64-bit integer and must be nonzero. ModuleId is not
            // checked at all.
            if (Convert.ToInt64(_Request.SubModuleId) == 0)
            {
                return "Meeting id can not be blank.";
            }

            return string.Empty;
        }
        #endregion

        #region private variables

        /// <summary>
        /// Static, so all instances share it. NLog names it after this class, and every public
        /// method logs its entry and any caught exception through it.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion
    }
}
