/*
 * Business layer for calendar events. GetMyEventList and DeclineEvent each validate the request
 * with a private validator, pass it to the EventDAL created in the constructor, and return that
 * DAL's response. A validation failure returns Failure with a Validation code and the validator's
 * message. An exception is logged through the static NLog logger and returned as Failure with an
 * Exception code and a fixed message.
 */
using System;
using System.Collections.Generic;
using PrivoRo.Models.Common;
using PrivoRo.Models.Calender;

namespace PrivoRo.BusinessLayer.Calender
{
    public class EventBL
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private DataAccessLayer.Calender.EventDAL _EventDAL;
        public EventBL()
        {
            _EventDAL = new DataAccessLayer.Calender.EventDAL();
         }

        /// <summary>
        /// GetMyEventList
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<EventViewModel>>> GetMyEventList(CommonPagingFilterRequest<CalendarRequestViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetMyEventList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<EventViewModel>>> oResponse = new CommonServiceResponse<CommonPagingResultContainer<List<EventViewModel>>>();
            try
            {
                string ValidationResult = ValidateGetMyEventList(_Request);
                if (ValidationResult != string.Empty)
                {
                    oResponse.Result = (int)ServiceResult.Failure;
                    oResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationResult };
                    return oResponse;
                }
                // The paged event list and its paging data come entirely from the DAL.
                oResponse = _EventDAL.GetMyEventList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                oResponse.Result = (int)ServiceResult.Failure;
                // The exception details reach only the log; callers get this fixed text.
                oResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error occurred in getting list." };
            }
            return oResponse;
        }

        /// <summary>
        /// DeclineEvent
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<List<EventMemberViewModel>> DeclineEvent(DeclinedMessageViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: DeclineEvent function called.");
            CommonServiceResponse<List<EventMemberViewModel>> oResponse = new CommonServiceResponse<List<EventMemberViewModel>>();
            try
            {
                string ValidationResult = ValidateDeclineEventRequest(_Request);
                if (ValidationResult != string.Empty)
                {
                    oResponse.Result = (int)ServiceResult.Failure;
                    oResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationResult };
                    return oResponse;
                }
                long EventId = 0;
                oResponse = _EventDAL.DeclineEvent(_Request, UserId, out EventId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                oResponse.Result = (int)ServiceResult.Failure;
                oResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error occurred in decline the event." };
            }
            return oResponse;
        }
        #region BL Validations
        private string ValidateGetMyEventList(CommonPagingFilterRequest<CalendarRequestViewModel> _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            // PageIndex 0 counts as missing; every other value passes.
            if (_Request.PageIndex == 0)
                return "Page index can not be blank.";
            // Filter is checked for null before its fields are read, since reading them on a null
            // Filter would throw. For example, PageIndex 1 with no filter fails here with the
            // generic message.
            if (_Request.Filter == null)
                return "Request parameter is not initialized properly.";
            // TodayDate and Type are numeric, and 0 counts as missing for each.
            if (_Request.Filter.TodayDate == 0)
                return "Date can not be blank.";
            if (_Request.Filter.Type == 0)
                return "Type can not be blank.";                      
            return string.Empty;
        }
        private string ValidateDeclineEventRequest(DeclinedMessageViewModel _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            // Type, EventId and EventUserId must all be non-zero and are checked in that order.
            // For example, Type 1 with EventId 0 fails with "Event id can not be blank."
            if (_Request.Type == 0)
                return "Type can not be blank.";
            if (_Request.EventId == 0)
                return "Event id can not be blank.";
            if (_Request.EventUserId == 0)
                return "Event user id can not be blank.";
            return string.Empty;
        }
        #endregion
    }
}
