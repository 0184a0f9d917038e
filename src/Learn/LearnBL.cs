/*
 * Business rules for the learning area: lessons, series, tasks, teacher profiles and the students
 * who join series. A typical public method takes a request model and the calling user's id, runs a
 * matching Validate method, and passes the request to a LearnDAL object for the data work. A
 * validator returns an empty string when the request passes, or the message of the first check
 * that fails, which the caller sends back with the ParameterValidationFailed code. Most methods
 * run inside a try block that logs any exception and reports a failure with the
 * ExceptionInBuisnessLayer code. A handful pass straight to the data layer with neither step. Some
 * write operations get one or more notification ids back from the data layer and send a mobile
 * push for them through MobileNotification.SendNotification after the data call has returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrivoRo.DataAccessLayer.Learn;
using NLog;
using PrivoRo.Utilities;
using PrivoRo.Models;
using PrivoRo.Models.Common;
using PrivoRo.Models.Learn;
using PrivoRo.Utilities.Exceptions;
using PrivoRo.Utilities.PushNotification;

namespace PrivoRo.BusinessLayer.Learn
{
    /// <summary>
    /// Keeps no per-request state. Each method works on its own arguments and on the data-layer
    /// object held by the instance, so one instance can serve successive calls. Validators report
    /// problems as a message string instead of throwing. The empty string is the pass value that
    /// the calling methods here compare against.
    /// </summary>
    public class LearnBL
    {
        // Logging global values
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set once in the constructor and used by every data call. Nothing in this class replaces
        /// or disposes it, so it lives as long as this object.
        /// </summary>
        private LearnDAL _LearnDAL;

        /// <summary>
        /// Each LearnBL creates its own LearnDAL, so two instances do not share a data-layer
        /// object.
        /// </summary>
        public LearnBL()
        {
            // Created eagerly, so the data layer is ready before the first method call.
            _LearnDAL = new LearnDAL();
        }

        /// <summary>
        /// Get Learn categroy and subcategroy
        /// </summary>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<List<LearnCategoryViewModel>> GetLearnCategorySubCategoryList(long UserId)
        {
            // Has no logging, validation or try block, so an exception from the data layer reaches
            // the caller as an exception. The wrapped methods below turn the same kind of
            // exception into a failure response instead.
            return _LearnDAL.GetLearnCategorySubCategoryList();
        }

        /// <summary>
        /// Follows the shape shared by most methods in this class. It logs entry, validates, and on
        /// a validation message returns early with ParameterValidationFailed and that text.
        /// Otherwise it returns the data layer's response unchanged. A request with a zero ModuleId
        /// is stopped before any data access.
        /// </summary>
        public CommonServiceResponse<FindTeacherViewModel> GetLastVisitTeacherDetail(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetLastVisitTeacherDetail function called.");
            // Created up front so the early validation return and the catch block both have an
            // object to fill. Once the data call returns, that call's own response object takes
            // its place.
            CommonServiceResponse<FindTeacherViewModel> _Response = new CommonServiceResponse<FindTeacherViewModel>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateGetLastVisitTeacherDetail(_Request);
                // Any text from the validator is passed to the caller as ErrorText exactly as the
                // validator wrote it.
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                // The data layer's response is returned without change, so its Result,
                // Result_value and Error_value are whatever the data layer set.
                _Response = _LearnDAL.GetLastVisitTeacherDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                // Reached when the validator or the data layer throws. The error text is fixed, so
                // the exception detail goes only to the log and is not shown to the caller.
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in getting teacher detail." };
            }

            return _Response;
        }

        /// <summary>
        /// Checks only that the request exists and that PageIndex is not zero. The filter model is
        /// passed to the data layer without being examined.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<FindTeacherViewModel>>> GetFindTeacherList(CommonPagingFilterRequest<FindTeacherFilterViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetFindTeacherList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<FindTeacherViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<FindTeacherViewModel>>>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateGetFindTeacherList(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                // The paging container in the response comes straight from the data layer; this
                // method does not set PageIndex or counts itself.
                _Response = _LearnDAL.GetFindTeacherList(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in getting teacher list." };
            }

            return _Response;
        }

        /// <summary>
        /// Has no validation step. A null request or a zero PageIndex goes straight to the data
        /// layer, and anything the data layer throws is logged and reported with the same text that
        /// GetFindTeacherList uses.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>> GetTeacherLessonList(CommonPagingFilterRequest<TeacherLessonsRequestViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetTeacherLessonList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>>();

            try
            {
                // The request and the caller's id are passed on unchanged.
                _Response = _LearnDAL.GetTeacherLessonList(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in getting teacher list." };
            }

            return _Response;
        }

        /// <summary>
        /// Saves a private-lesson request through the data layer. When the data layer reports a
        /// notification id above zero, it sends a push with type code 21. UserTimeStamp and
        /// IPAddress are only handed on to the data layer.
        /// </summary>
        public CommonServiceResponse<bool> AskForPrivateLesson(AskPrivateLessonViewModel _Request, long UserId, int UserTimeStamp, string IPAddress)
        {
            logger.Info("Business Logic engine: AskForPrivateLesson function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateAskForPrivateLesson(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                long NotificationId = 0;
                // The out parameter is how the data layer reports that a notification record was
                // made. The starting value of 0 is replaced by whatever the call assigns.
                _Response = _LearnDAL.AskForPrivateLesson(_Request, UserId, UserTimeStamp, IPAddress, out NotificationId);

                // Only a positive id from the data layer triggers a push. A failed send is logged
                // by SendNotification and leaves the data layer's response as it is.
                if (NotificationId > 0)
                {
                    // The push is sent only after the data layer has returned, so the saved
                    // request does not depend on the send.
                    MobileNotification.SendNotification(NotificationId, 21);
                }
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                // If the exception comes after the data layer has returned, _Response is already
                // the data layer's object. Its Result and Error_value are overwritten here, but
                // its Result_value stays as the data layer set it.
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error occurred in operation." };
            }

            return _Response;
        }

        /// <summary>
        /// Takes the request id as a plain long rather than a model, so the only check is that it
        /// is not zero. A negative id passes and reaches the data layer.
        /// </summary>
        public CommonServiceResponse<AskPrivateLessonViewModel> GetPrivateLessonRequestDetail(long _Request, long UserId, int UserTimeStamp)
        {
            logger.Info("Business Logic engine: GetPrivateLessonRequestDetail function called.");
            CommonServiceResponse<AskPrivateLessonViewModel> _Response = new CommonServiceResponse<AskPrivateLessonViewModel>();

            try
            {
                // Validated inline rather than through a helper, because there is only one value
                // to check.
                if (_Request == 0)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = "Id can not be blank." };
                    return _Response;
                }

                // UserTimeStamp goes to the data layer as given; this method does nothing with it.
                _Response = _LearnDAL.GetPrivateLessonRequestDetail(_Request, UserId, UserTimeStamp);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error occurred in operation." };
            }

            return _Response;
        }

        /// <summary>
        /// Get teacher profile detail
        /// </summary>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<TeacherProfileViewModel> GetTeacherProfileDetail(long UserId)
        {
            // Forwards with no logging, validation or try block. Data-layer exceptions reach the
            // caller.
            return _LearnDAL.GetTeacherProfileDetail(UserId);
        }

        /// <summary>
        /// The filter here is a plain string and is not examined. Only a null request and a zero
        /// PageIndex are rejected.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>> GetUserLessonList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetUserLessonList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateGetUserLessonList(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.GetUserLessonList(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in getting lesson list." };
            }

            return _Response;
        }

        /// <summary>
        /// Forwards without running ValidateCreateTeacherProfileRequest and without a try block. A
        /// caller that needs the name and expertise checks has to run that validator first, and
        /// data-layer exceptions reach the caller.
        /// </summary>
        public CommonServiceResponse<long> CreateTeacherProfile(CreateUpdateTeacherProfileViewModel _Request, long UserId)
        {
            // The long in the response is whatever the data layer returns; this method does not
            // read it.
            return _LearnDAL.CreateTeacherProfile(_Request, UserId);
        }

        /// <summary>
        /// Forwards without running ValidateUpdateTeacherProfileRequest or catching exceptions.
        /// Callers that need the profile id, name and expertise checks run that validator first.
        /// </summary>
        public CommonServiceResponse<bool> UpdateTeacherProfile(CreateUpdateTeacherProfileViewModel _Request, long UserId)
        {
            return _LearnDAL.UpdateTeacherProfile(_Request, UserId);
        }

        /// <summary>
        /// Forwards without running ValidateAddLessonRequest or catching exceptions. The
        /// series-detail checks in that validator apply only if a caller runs it before this
        /// method.
        /// </summary>
        public CommonServiceResponse<long> AddLesson(CreateUpdateLessonViewModel _Request, long UserId)
        {
            return _LearnDAL.AddLesson(_Request, UserId);
        }

        /// <summary>
        /// Checks the series name, dates and times with ValidateAddSeriesRequest before calling the
        /// data layer. IPAddress is passed to the data layer only, and no notification is sent from
        /// here.
        /// </summary>
        public CommonServiceResponse<bool> AddSeries(SeriesViewModel _Request, long UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: AddSeries function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateAddSeriesRequest(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                // Reached only after all five validator checks have passed.
                _Response = _LearnDAL.AddSeries(_Request, UserId, IPAddress);

            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in adding series detail." };
            }

            return _Response;
        }

        /// <summary>
        /// Forwards without running ValidateUpdateLessonRequest or catching exceptions, so a zero
        /// LessonId reaches the data layer unless the caller checked it.
        /// </summary>
        public CommonServiceResponse<bool> UpdateLesson(CreateUpdateLessonViewModel _Request, long UserId)
        {
            return _LearnDAL.UpdateLesson(_Request, UserId);
        }

        /// <summary>
        /// Same flow as AddSeries, except that ValidateUpdateSeriesRequest also needs a non-zero
        /// SeriesId and no IP address is passed on.
        /// </summary>
        public CommonServiceResponse<bool> UpdateSeries(SeriesViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: UpdateSeries function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateUpdateSeriesRequest(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.UpdateSeries(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in update series detail." };
            }

            return _Response;
        }

        /// <summary>
        /// Only a non-null request with a ModuleId that converts to a non-zero value reaches the
        /// data layer. What the deletion covers is decided there.
        /// </summary>
        public CommonServiceResponse<bool> DeleteLesson(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: DeleteLesson function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateDeleteLessonRequest(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.DeleteLesson(_Request, UserId);

            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in deleting the lesson." };
            }

            return _Response;
        }

        /// <summary>
        /// Same flow and the same ModuleId check as DeleteLesson, but calls the data layer's series
        /// deletion with its own error text.
        /// </summary>
        public CommonServiceResponse<bool> DeleteSeries(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: DeleteSeries function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateDeleteSeriesRequest(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.DeleteSeries(_Request, UserId);

            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in deleting the series." };
            }

            return _Response;
        }

        /// <summary>
        /// The validator checks ModuleId only. Any other field of the request, such as the publish
        /// state it asks for, goes to the data layer unchecked.
        /// </summary>
        public CommonServiceResponse<bool> MakeLessonPublishUnPublish(MakePublishUnPublishRequest _Request, long UserId)
        {
            logger.Info("Business Logic engine: MakeLessonPublishUnPublish function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateMakeLessonPublishUnPublish(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.MakeLessonPublishUnPublish(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in updating lesson publish detail." };
            }

            return _Response;
        }

        /// <summary>
        /// The series version of MakeLessonPublishUnPublish. It runs the same ModuleId check and
        /// then calls the data layer's series method.
        /// </summary>
        public CommonServiceResponse<bool> MakeSeriesPublishUnPublish(MakePublishUnPublishRequest _Request, long UserId)
        {
            logger.Info("Business Logic engine: MakeLessonPublishUnPublish function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateMakeSeriesPublishUnPublish(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.MakeSeriesPublishUnPublish(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in updating series publish detail." };
            }

            return _Response;
        }

        /// <summary>
        /// Builds one response from three data-layer queries for the same series, one for each
        /// status: Approved, Pending and Reject. The approved query decides the outcome. If it
        /// fails, its error becomes the response's error and the other two results are dropped. If
        /// it succeeds, the pending and rejected lists are each added only when their own query
        /// succeeded.
        /// </summary>
        public CommonServiceResponse<SeriesStudentResponseViewModel> GetSeriesStudentList(CommonPagingFilterRequest<SeriesStudentsRequestViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetSeriesStudentList function called.");
            CommonServiceResponse<SeriesStudentResponseViewModel> _Response = new CommonServiceResponse<SeriesStudentResponseViewModel>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateGetSeriesStudentListRequest(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                //Get the approved students
                _Request.PageIndex = 1; // We need complete record set here
                // The caller's Status is overwritten before every query, so any status sent in the
                // request is ignored. The request object is changed in place: after this method
                // returns, the caller's request holds PageIndex 1 and the rejected status from the
                // last assignment. A null Filter would already have thrown inside the validator
                // and been reported by the catch as the generic list error.
                _Request.Filter.Status = (int)SeriesStudentRequestStatus.Approved;
                CommonServiceResponse<CommonPagingResultContainer<List<SeriesStudentViewModel>>> _ApprovedStudents = _LearnDAL.GetSeriesStudentList(_Request, UserId);

                //Get the pending students
                _Request.Filter.Status = (int)SeriesStudentRequestStatus.Pending;
                // Each query uses the Status set just before it, so each assignment must stay
                // paired with the call that follows it. Moving a call past the next assignment
                // would fetch the wrong group.
                CommonServiceResponse<CommonPagingResultContainer<List<SeriesStudentViewModel>>> _PendingStudents = _LearnDAL.GetSeriesStudentList(_Request, UserId);

                //Get the rejected students
                _Request.Filter.Status = (int)SeriesStudentRequestStatus.Reject;
                // The three queries run one after another through the same request object, with no
                // step in between that checks the earlier results.
                CommonServiceResponse<CommonPagingResultContainer<List<SeriesStudentViewModel>>> _RejectedStudents = _LearnDAL.GetSeriesStudentList(_Request, UserId);

                // Only the approved query's Result is checked at this point. A failed pending or
                // rejected query leaves its part unassigned without changing the overall Success.
                if (_ApprovedStudents.Result == (int)ServiceResult.Success)
                {
                    _Response.Result = (int)ServiceResult.Success;
                    _Response.Result_value = new SeriesStudentResponseViewModel();

                    _Response.Result_value.SeriestStudents = new CommonPagingResultContainer<List<SeriesStudentViewModel>>();
                    _Response.Result_value.SeriestStudents.SearchResult = new List<SeriesStudentViewModel>();
                    _Response.Result_value.SeriestStudents.SearchResult = _ApprovedStudents.Result_value.SearchResult;
                    // PageIndex is reported as 1 for each group, and LatestCount is copied from
                    // that group's own container, so the three groups can carry different counts.
                    _Response.Result_value.SeriestStudents.PageIndex = 1;
                    _Response.Result_value.SeriestStudents.LatestCount = _ApprovedStudents.Result_value.LatestCount;

                    // With the approved query succeeding and this one failing,
                    // SeriestPendingStudents is left as the new SeriesStudentResponseViewModel
                    // created it, and the response still reports Success.
                    if (_PendingStudents.Result == (int)ServiceResult.Success)
                    {
                        _Response.Result_value.SeriestPendingStudents = new CommonPagingResultContainer<List<SeriesStudentViewModel>>();
                        _Response.Result_value.SeriestPendingStudents.SearchResult = new List<SeriesStudentViewModel>();
                        _Response.Result_value.SeriestPendingStudents.SearchResult = _PendingStudents.Result_value.SearchResult;
                        _Response.Result_value.SeriestPendingStudents.PageIndex = 1;
                        _Response.Result_value.SeriestPendingStudents.LatestCount = _PendingStudents.Result_value.LatestCount;
                    }

                    // Handled the same way as the pending group: it is filled only if its own
                    // query succeeded.
                    if (_RejectedStudents.Result == (int)ServiceResult.Success)
                    {
                        _Response.Result_value.SeriestRejectedStudents = new CommonPagingResultContainer<List<SeriesStudentViewModel>>();
                        _Response.Result_value.SeriestRejectedStudents.SearchResult = new List<SeriesStudentViewModel>();
                        _Response.Result_value.SeriestRejectedStudents.SearchResult = _RejectedStudents.Result_value.SearchResult;
                        _Response.Result_value.SeriestRejectedStudents.PageIndex = 1;
                        _Response.Result_value.SeriestRejectedStudents.LatestCount = _RejectedStudents.Result_value.LatestCount;
                    }
                }
                else
                {
                    // The approved query's error object is passed on as it is, so the caller sees
                    // the data layer's code and text rather than a business-layer message.
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError();
                    _Response.Error_value = _ApprovedStudents.Error_value;
                }
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in getting list." };
            }

            return _Response;
        }
        
        /// <summary>
        /// Single-status version of GetSeriesStudentList. The caller chooses the status and the
        /// page, and the validator needs SeriesId and Status to be non-zero as well as PageIndex.
        /// The request is passed to the same data-layer method without changes, so the caller's
        /// PageIndex is used as sent.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<SeriesStudentViewModel>>> GetSeriesStudentPagingList(CommonPagingFilterRequest<SeriesStudentsRequestViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetSeriesStudentPagingList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<SeriesStudentViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<SeriesStudentViewModel>>>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateGetSeriesStudentPagingListRequest(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }
                // Returns the data layer's paging container directly, unlike GetSeriesStudentList,
                // which copies three containers into its own model.
                _Response = _LearnDAL.GetSeriesStudentList(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in getting list." };
            }

            return _Response;
        }

        /// <summary>
        /// ModuleId is the only value checked before the request goes to the data layer's method of
        /// the same name together with the caller's id.
        /// </summary>
        public CommonServiceResponse<AdvancedLessonViewModel> GetManangeLessonDetail(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetManangeLessonDetail function called.");
            CommonServiceResponse<AdvancedLessonViewModel> _Response = new CommonServiceResponse<AdvancedLessonViewModel>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateGetManangeLessonDetail(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.GetManangeLessonDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in getting detail." };
            }

            return _Response;
        }

        /// <summary>
        /// Only a null request and a zero PageIndex are rejected. The task filter's contents go to
        /// the data layer unchecked.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<TaskViewModel>>> GetListedTaskList(CommonPagingFilterRequest<TaskFilterViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetListedTaskList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<TaskViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<TaskViewModel>>>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateGetListedTaskListRequest(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.GetListedTaskList(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in getting the list." };
            }

            return _Response;
        }

        /// <summary>
        /// Forwards with no logging, validation or try block, so data-layer exceptions reach the
        /// caller.
        /// </summary>
        public CommonServiceResponse<List<TaskLessonSeriesStudentViewModel>> GetDetailsForCreateTask(long UserId)
        {
            return _LearnDAL.GetDetailsForCreateTask(UserId);
        }

        /// <summary>
        /// Creates a task through the data layer and then sends one push with type code 28 for each
        /// notification id that the data layer returns in a comma-separated string. Validation
        /// needs a title, non-zero lesson and series ids, and a non-empty AssignToIds. Unlike
        /// UpdateTask, AssignToIds is not parsed here, so it may list several ids.
        /// </summary>
        public CommonServiceResponse<bool> ListTask(TaskBasicViewModel _Request, long UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: ListTask function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateListTaskRequest(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                // Starts empty, so a data layer that assigns no ids leads to no sends.
                string NotificationIds = string.Empty;
                _Response = _LearnDAL.ListTask(_Request, UserId, IPAddress, out NotificationIds);

                // An empty string from the data layer means there is nothing to send.
                if (NotificationIds != string.Empty)
                {
                    // Each piece goes through Convert.ToInt64 and is sent as parsed, without the
                    // positive-id check the single-id methods make. A non-numeric piece makes the
                    // conversion throw. The catch then marks the response as failed even though
                    // the data layer has already run and the earlier ids have already been sent.
                    // For example, "12,x,14" sends for 12, fails on x, and 14 is never sent.
                    foreach (string StringNotificationId in NotificationIds.Split(',', StringSplitOptions.RemoveEmptyEntries))
                    {
                        // An empty piece, such as one left by a trailing comma in "12,", is skipped.
                        MobileNotification.SendNotification(Convert.ToInt64(StringNotificationId), 28);
                    }
                }
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error occurred in operation." };
            }

            return _Response;
        }

        /// <summary>
        /// Updates a task after stricter validation than ListTask: AssignToIds must parse to a
        /// single non-zero number. No notification is sent from here.
        /// </summary>
        public CommonServiceResponse<bool> UpdateTask(TaskBasicViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: UpdateTask function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateUpdateTaskRequest(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.UpdateTask(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error occurred in operation." };
            }

            return _Response;
        }

        /// <summary>
        /// Validates inline instead of through a helper, and only TaskId is checked. A null model
        /// throws when TaskId is read, and the catch reports it as an operation error rather than
        /// as a validation failure.
        /// </summary>
        public CommonServiceResponse<bool> CloseTask(TaskReplyViewModel _TaskReplyViewModel, long UserId)
        {
            logger.Info("Business Logic engine: CloseTask function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                // A zero TaskId returns before the data layer is touched, so no notification can
                // be sent for it.
                if (_TaskReplyViewModel.TaskId == 0)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = "TaskId can not be blank." };
                    return _Response;
                }

                long NotificationId = 0;
                _Response = _LearnDAL.CloseTask(_TaskReplyViewModel, UserId, out NotificationId);

                // The notification is sent only after the data layer has closed the task. A failed
                // send is logged by SendNotification and leaves the reported result as it is.
                if (NotificationId > 0)
                {
                    // Type code 30 is sent to the id the data layer reports for the closed task.
                    MobileNotification.SendNotification(NotificationId, 30);
                }
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error occurred in operation." };
            }

            return _Response;
        }

        /// <summary>
        /// Uses the same null-and-ModuleId check as the other delete methods before handing the
        /// request to the data layer.
        /// </summary>
        public CommonServiceResponse<bool> DeleteTask(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: DeleteTask function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateDeleteTask(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.DeleteTask(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error occurred in operation." };
            }

            return _Response;
        }

        /// <summary>
        /// The int filter selects the listing, and its validator accepts only the two
        /// MyLessonsListingType values it names. The separate type argument is passed to the data
        /// layer without any check.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<MyLessonViewModel>>> GetMyLessonList(CommonPagingFilterRequest<int> _Request, int type, long UserId)
        {
            logger.Info("Business Logic engine: GetMyLessonList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<MyLessonViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<MyLessonViewModel>>>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateGetMyLessonListRequest(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                // Both the filter and type reach the data layer, which decides how the two are
                // used together.
                _Response = _LearnDAL.GetMyLessonList(_Request, type, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error occurred in operation." };
            }

            return _Response;
        }

        /// <summary>
        /// Overload with a string filter, and its validator checks only the request and PageIndex.
        /// Which overload runs is fixed at compile time by the request's filter type.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<MyLessonViewModel>>> GetMyLessonList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetMyLessonList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<MyLessonViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<MyLessonViewModel>>>();

            try
            {
                // Resolves to the string overload of ValidateGetMyLessonListRequest, so the
                // listing-type check of the int overload does not apply here.
                string ValidationString = ValidateGetMyLessonListRequest(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.GetMyLessonList(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error occurred in operation." };
            }

            return _Response;
        }

        /// <summary>
        /// Only a null request and a zero PageIndex are rejected. The task filter goes to the data
        /// layer as sent.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<TaskViewModel>>> GetMyTaskList(CommonPagingFilterRequest<TaskFilterViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetMyTaskList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<TaskViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<TaskViewModel>>>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateGetMyTaskListRequest(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.GetMyTaskList(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error occurred in operation." };
            }

            return _Response;
        }

        /// <summary>
        /// Saves a task reply after requiring a non-zero TaskId and a non-empty Comment. It then
        /// sends a push with type code 29 when the data layer reports a positive notification id.
        /// </summary>
        public CommonServiceResponse<bool> SubmitTask(TaskReplyViewModel _Request, long UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: SubmitTask function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateSubmitTaskRequest(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                long NotificationId = 0;
                // IPAddress is handed to the data layer only; this method does not record it
                // anywhere else.
                _Response = _LearnDAL.SubmitTask(_Request, UserId, IPAddress, out NotificationId);

                // As in CloseTask, the reply has already been saved when the notification is sent,
                // and a failed send leaves the reported result as it is.
                if (NotificationId > 0)
                {
                    // Type code 29 is the only notification this method sends.
                    MobileNotification.SendNotification(NotificationId, 29);
                }
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error occurred in operation." };
            }

            return _Response;
        }

        /// <summary>
        /// Handles Join, Leave, Reinstate, Approve and Completion requests for a series. Validation
        /// differs by type: Join needs LessonId, SeriesId and StudentUserId, while every other type
        /// needs StudentSeriesId and StudentUserId. After the data layer runs, the request type
        /// selects the push type code. A Completion request or a notification id that is not
        /// positive sends nothing.
        /// </summary>
        public CommonServiceResponse<SeriesRequestStatusViewModel> SeriesRequest(SeriesRequestViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: SeriesRequest function called.");
            CommonServiceResponse<SeriesRequestStatusViewModel> _Response = new CommonServiceResponse<SeriesRequestStatusViewModel>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateSeriesRequestRequest(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                long NotificationId = 0;
                // The data layer returns the status model and the notification id together; the
                // status model is passed back to the caller unchanged.
                _Response = _LearnDAL.SeriesRequest(_Request, UserId, out NotificationId);
                // Logged before the checks below, so the log records the id even when no
                // notification goes out.
                logger.Info("Nofification id for SeriesRequest" + NotificationId);

                // Make Notification
                if (_Request.RequestType != PrivoRo.Models.Common.SeriesRequest.Completion && NotificationId > 0)
                {
                    // For Join Request
                    if (_Request.RequestType == PrivoRo.Models.Common.SeriesRequest.Join)
                    {
                        // Join maps to 22, Leave to 23 and Reinstate to 24. These are separate if
                        // statements rather than an else chain, but a request has one type, so at
                        // most one of them sends. A type not named in these checks sends nothing.
                        MobileNotification.SendNotification(NotificationId, 22);
                    }
                    // For Leave Requst
                    if (_Request.RequestType == PrivoRo.Models.Common.SeriesRequest.Leave)
                    {
                        MobileNotification.SendNotification(NotificationId, 23);
                    }
                    // For reinstate Request
                    if (_Request.RequestType == PrivoRo.Models.Common.SeriesRequest.Reinstate)
                    {
                        MobileNotification.SendNotification(NotificationId, 24);
                    }
                    // For approve/reject for request
                    if (_Request.RequestType == PrivoRo.Models.Common.SeriesRequest.Approve)
                    {
                        // in the case of student..if approved then notification to teacher..vice-versa
                        if (UserId == _Request.StudentUserId)
                        {
                            // UserId is the caller and StudentUserId comes from the request. So
                            // the same Approve request gives code 26 when the student sends it and
                            // 25 when anyone else does.
                            MobileNotification.SendNotification(NotificationId, 26);
                        }
                        else
                        {
                            // Reached for an Approve request whose caller is not StudentUserId.
                            MobileNotification.SendNotification(NotificationId, 25);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error occurred in operation." };
            }

            return _Response;
        }

        /// <summary>
        /// The int filter is passed through unchecked. Only a null request and a zero PageIndex are
        /// rejected.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>> GetLessonList_RedeemBeat(CommonPagingFilterRequest<int> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetLessonList_RedeemBeat function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateGetLessonList_RedeemBeat(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.GetLessonList_RedeemBeat(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in getting lesson list." };
            }

            return _Response;
        }

        /// <summary>
        /// Takes no caller id. The user whose teaching lessons are listed is Filter.UserId, which
        /// the validator requires to be present and non-zero.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>> GetUserTeachingLessonList(CommonPagingFilterRequest<UserLessonDetailViewModel> _Request)
        {
            logger.Info("Business Logic engine: GetUserTeachingLessonList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateGetUserTeachingLessonList(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                // Only the request is passed; the data layer reads the user from the filter.
                _Response = _LearnDAL.GetUserTeachingLessonList(_Request);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in getting lesson list." };
            }

            return _Response;
        }

        /// <summary>
        /// Learning-side counterpart of GetUserTeachingLessonList. It applies the same
        /// Filter.UserId rule and takes no caller id.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<MyLessonViewModel>>> GetUserLearningLessonList(CommonPagingFilterRequest<UserLessonDetailViewModel> _Request)
        {
            logger.Info("Business Logic engine: GetUserLearningLessonList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<MyLessonViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<MyLessonViewModel>>>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateGetUserLearningLessonList(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.GetUserLearningLessonList(_Request);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in getting lesson list." };
            }

            return _Response;
        }

        /// <summary>
        /// The filter model carries the task id, which must be non-zero. The caller's id goes to
        /// the data layer along with it.
        /// </summary>
        public CommonServiceResponse<TaskViewModel> GetTaskDetail(TaskFilterViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetTaskDetail function called.");
            CommonServiceResponse<TaskViewModel> _Response = new CommonServiceResponse<TaskViewModel>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateGetTaskDetail(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.GetTaskDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in getting task detail." };
            }

            return _Response;
        }

        /// <summary>
        /// Needs a non-zero UserJoinedSeriesId. When the data layer throws, the caught error reuses
        /// the task-detail text.
        /// </summary>
        public CommonServiceResponse<SeriesRequestStatusViewModel> GetStudentSeriesRequestStatus(SeriesStudentsRequestViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetStudentSeriesRequestStatus function called.");
            CommonServiceResponse<SeriesRequestStatusViewModel> _Response = new CommonServiceResponse<SeriesRequestStatusViewModel>();

            try
            {
                //Validate entered request properties
                string ValidationString = ValidateGetStudentSeriesRequestStatus(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.GetStudentSeriesRequestStatus(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in getting task detail." };
            }

            return _Response;
        }

        /// <summary>
        /// Only LessonId is checked on the notification model before the data layer builds the
        /// lesson detail.
        /// </summary>
        public CommonServiceResponse<MyLessonViewModel> GetPromoteLessonDetail(PromoteLessonNotificationViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetPromoteLessonDetail function called.");
            CommonServiceResponse<MyLessonViewModel> _Response = new CommonServiceResponse<MyLessonViewModel>();

            try
            {
                string ValidationString = ValidateGetPromoteLessonDetail(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.GetPromoteLessonDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in getting lesson detail." };
            }

            return _Response;
        }

        /// <summary>
        /// Uses the same model type as GetPromoteLessonDetail but validates different fields:
        /// SeriesId and UserJoinedSeriesId instead of LessonId.
        /// </summary>
        public CommonServiceResponse<MyLessonViewModel> GetSeriesRequestStatusDetail(PromoteLessonNotificationViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetSeriesRequestStatusDetail function called.");
            CommonServiceResponse<MyLessonViewModel> _Response = new CommonServiceResponse<MyLessonViewModel>();

            try
            {
                string ValidationString = ValidateGetSeriesRequestStatusDetail(_Request);
                if (ValidationString != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ParameterValidationFailed, ErrorText = ValidationString };
                    return _Response;
                }

                _Response = _LearnDAL.GetSeriesRequestStatusDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                //Log exception and add error in return object
                logger.Error(ex);

                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorCodes.ExceptionInBuisnessLayer, ErrorText = "Error in getting lesson detail." };
            }

            return _Response;
        }

        /// <summary>
        /// Checks run in order and the first failure's message is returned. A null request is
        /// reported before PageIndex is read; reading PageIndex first would throw.
        /// </summary>
        private string ValidateGetFindTeacherList(CommonPagingFilterRequest<FindTeacherFilterViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // A page index of 0 is refused. Negative values are not checked here.
            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Same two checks as ValidateGetFindTeacherList. The string filter is neither read nor
        /// checked.
        /// </summary>
        private string ValidateGetUserLessonList(CommonPagingFilterRequest<string> _Request)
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
        /// Public, and returns the same message-or-empty result as the private validators.
        /// TeacherName must be non-null and non-empty; a name made only of spaces passes, since
        /// IsNullOrEmpty does not trim. ExpertiseId must convert to a non-zero int.
        /// </summary>
        public string ValidateCreateTeacherProfileRequest(CreateUpdateTeacherProfileViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (string.IsNullOrEmpty(_Request.TeacherName))
            {
                return "Name can not be blank.";
            }

            // Convert.ToInt32 is applied before the comparison. If the conversion throws, the
            // exception leaves this method, because there is no catch here.
            if (Convert.ToInt32(_Request.ExpertiseId) == 0)
            {
                return "Expertise can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Same checks as ValidateCreateTeacherProfileRequest, preceded by a non-zero
        /// TeacherProfileId. When several fields are missing, the profile id message is reported
        /// first.
        /// </summary>
        public string ValidateUpdateTeacherProfileRequest(CreateUpdateTeacherProfileViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // TeacherProfileId is compared directly with zero, without a Convert call.
            if (_Request.TeacherProfileId == 0)
            {
                return "Teacher id can not be blank.";
            }

            if (string.IsNullOrEmpty(_Request.TeacherName))
            {
                return "Name can not be blank.";
            }

            if (Convert.ToInt32(_Request.ExpertiseId) == 0)
            {
                return "Expertise can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks the lesson fields and then only the first entry of SeriesDetail; entries after
        /// the first are not examined. SeriesDetail must be non-null for the Count test, otherwise
        /// this method throws.
        /// </summary>
        public string ValidateAddLessonRequest(CreateUpdateLessonViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (string.IsNullOrEmpty(_Request.LessonName))
            {
                return "Lesson name can not be blank.";
            }

            if (Convert.ToInt32(_Request.CategoryId) == 0)
            {
                return "Category can not be blank.";
            }

            if (Convert.ToInt32(_Request.LevelId) == 0)
            {
                return "Level can not be blank.";
            }

            // Count is tested before the [0] index, so an empty list returns a message instead of
            // throwing an index exception.
            if (_Request.SeriesDetail.Count == 0)
            {
                return "Series details can not be blank.";
            }

            // Only the first series is required to have a name; the others are not examined here.
            if (string.IsNullOrEmpty(_Request.SeriesDetail[0].SeriesName))
            {
                return "Series name can not be blank.";
            }

            // Date and time values go through CommonValidations.ValidateDateTime. A false result
            // is reported as the field being blank, whatever made the check fail.
            if (!CommonValidations.ValidateDateTime(_Request.SeriesDetail[0].StartDate))
            {
                return "Start date can not be blank.";
            }

            if (!CommonValidations.ValidateDateTime(_Request.SeriesDetail[0].EndDate))
            {
                return "End date can not be blank.";
            }

            if (!CommonValidations.ValidateDateTime(_Request.SeriesDetail[0].TimingFrom))
            {
                return "Start time can not be blank.";
            }

            if (!CommonValidations.ValidateDateTime(_Request.SeriesDetail[0].TimingEnd))
            {
                return "End time can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Applies the same lesson checks as ValidateAddLessonRequest plus a non-zero LessonId, but
        /// does not examine SeriesDetail at all.
        /// </summary>
        public string ValidateUpdateLessonRequest(CreateUpdateLessonViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (_Request.LessonId == 0)
            {
                return "Lesson id can not be blank.";
            }

            if (string.IsNullOrEmpty(_Request.LessonName))
            {
                return "Lesson name can not be blank.";
            }

            if (Convert.ToInt32(_Request.CategoryId) == 0)
            {
                return "Category can not be blank.";
            }

            if (Convert.ToInt32(_Request.LevelId) == 0)
            {
                return "Level can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Used by AddSeries. It needs a series name and four values that
        /// CommonValidations.ValidateDateTime accepts. Start and end are not compared, so an end
        /// date before the start date passes here.
        /// </summary>
        public string ValidateAddSeriesRequest(SeriesViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (string.IsNullOrEmpty(_Request.SeriesName))
            {
                return "Series name can not be blank.";
            }

            if (!CommonValidations.ValidateDateTime(_Request.StartDate))
            {
                return "Start date can not be blank.";
            }

            if (!CommonValidations.ValidateDateTime(_Request.EndDate))
            {
                return "End date can not be blank.";
            }

            if (!CommonValidations.ValidateDateTime(_Request.TimingFrom))
            {
                return "Start time can not be blank.";
            }

            if (!CommonValidations.ValidateDateTime(_Request.TimingEnd))
            {
                return "End time can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Used by UpdateSeries. It runs the same checks as ValidateAddSeriesRequest, preceded by a
        /// non-zero SeriesId.
        /// </summary>
        public string ValidateUpdateSeriesRequest(SeriesViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (_Request.SeriesId == 0)
            {
                return "Series id can not be blank.";
            }

            if (string.IsNullOrEmpty(_Request.SeriesName))
            {
                return "Series name can not be blank.";
            }

            if (!CommonValidations.ValidateDateTime(_Request.StartDate))
            {
                return "Start date can not be blank.";
            }

            if (!CommonValidations.ValidateDateTime(_Request.EndDate))
            {
                return "End date can not be blank.";
            }

            if (!CommonValidations.ValidateDateTime(_Request.TimingFrom))
            {
                return "Start time can not be blank.";
            }

            if (!CommonValidations.ValidateDateTime(_Request.TimingEnd))
            {
                return "End time can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// One of several identical validators that need a non-null request with a non-zero
        /// ModuleId. Each is kept apart for its own caller.
        /// </summary>
        private string ValidateDeleteLessonRequest(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Convert.ToInt64 is applied before comparing, so only a value that converts to zero
            // fails.
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Same two checks as ValidateDeleteLessonRequest, used by DeleteSeries.
        /// </summary>
        private string ValidateDeleteSeriesRequest(ModuleIdRequestModel _Request)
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
        /// Checks ModuleId only; the publish state in the request is not examined.
        /// </summary>
        private string ValidateMakeLessonPublishUnPublish(MakePublishUnPublishRequest _Request)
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
        /// Same checks as the lesson version, used by MakeSeriesPublishUnPublish.
        /// </summary>
        private string ValidateMakeSeriesPublishUnPublish(MakePublishUnPublishRequest _Request)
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
        /// Returns false for 0 and true for any other value. Neither
        /// overload is called in this class.
        /// </summary>
        private bool IsNotZero(int value)
        {
            if (Convert.ToInt32(value) == 0)
            {
                return false;
            }

            return true;
        }

        private bool IsNotZero(long value)
        {
            if (Convert.ToInt64(value) == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same two checks as the other paging validators. The task filter is not read.
        /// </summary>
        private string ValidateGetListedTaskListRequest(CommonPagingFilterRequest<TaskFilterViewModel> _Request)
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
        /// The request type decides which ids are required. Both branches require StudentUserId and
        /// check it last, so a request missing several ids reports the first one in the order
        /// written. The message mentions UserId but refers to StudentUserId, not the caller.
        /// </summary>
        private string ValidateSeriesRequestRequest(SeriesRequestViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // A null RequestType is not possible to reach here without the request being non-null,
            // which was checked just above.
            if (_Request.RequestType == PrivoRo.Models.Common.SeriesRequest.Join)
            {
                if (Convert.ToInt64(_Request.LessonId) == 0)
                {
                    return "LessonId can not be blank.";
                }

                if (Convert.ToInt64(_Request.SeriesId) == 0)
                {
                    return "SeriesId can not be blank.";
                }

                if (Convert.ToInt64(_Request.StudentUserId) == 0)
                {
                    return "UserId can not be blank.";
                }
            }
            else
            {
                // Every type other than Join, including Completion, goes through this branch.
                if (Convert.ToInt64(_Request.StudentSeriesId) == 0)
                {
                    return "Student series id can not be blank.";
                }

                if (Convert.ToInt64(_Request.StudentUserId) == 0)
                {
                    return "UserId can not be blank.";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Used by the string-filter GetMyLessonList. It checks only the request and PageIndex.
        /// </summary>
        private string ValidateGetMyLessonListRequest(CommonPagingFilterRequest<string> _Request)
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
        /// Unlike the string overload, this one also checks the filter value itself.
        /// </summary>
        private string ValidateGetMyLessonListRequest(CommonPagingFilterRequest<int> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            // Any value other than Created or Series gets the same message as a null request, so
            // the caller cannot tell the two cases apart from the text.
            if (_Request.Filter != (int)MyLessonsListingType.Created && _Request.Filter != (int)MyLessonsListingType.Series)
            {
                return "Request parameter is not initialized properly.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Same checks as ValidateGetListedTaskListRequest, used by GetMyTaskList.
        /// </summary>
        private string ValidateGetMyTaskListRequest(CommonPagingFilterRequest<TaskFilterViewModel> _Request)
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
        /// Checks presence only. AssignToIds is not parsed here, so its contents are first read by
        /// the data layer.
        /// </summary>
        private string ValidateListTaskRequest(TaskBasicViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (string.IsNullOrEmpty(_Request.Title))
            {
                return "Task title can not be blank.";
            }

            // LessonId and SeriesId go through Convert.ToInt32 here, while the ModuleId validators
            // use Convert.ToInt64.
            if (Convert.ToInt32(_Request.LessonId) == 0)
            {
                return "Lesson id can not be blank.";
            }

            if (Convert.ToInt32(_Request.SeriesId) == 0)
            {
                return "Series id can not be blank.";
            }

            // Any non-empty text passes, including a list such as "3,5", which ListTask then hands
            // to the data layer as a whole.
            if (string.IsNullOrEmpty(_Request.AssignToIds))
            {
                return "Assign to ids can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Starts with the same four checks as ValidateListTaskRequest, then requires AssignToIds
        /// to parse to a single non-zero number.
        /// </summary>
        private string ValidateUpdateTaskRequest(TaskBasicViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (string.IsNullOrEmpty(_Request.Title))
            {
                return "Task title can not be blank.";
            }

            if (Convert.ToInt32(_Request.LessonId) == 0)
            {
                return "Lesson id can not be blank.";
            }

            if (Convert.ToInt32(_Request.SeriesId) == 0)
            {
                return "Series id can not be blank.";
            }

            // The emptiness check comes first, so a null or empty AssignToIds returns here before
            // parsing. The parse below would also leave 0 for it and give the same message.
            if (string.IsNullOrEmpty(_Request.AssignToIds))
            {
                return "Assign to id can not be blank.";
            }

            // AssignToId holds the parsed AssignToIds. That value must be
            // exactly one non-zero number: "7" passes, while "7,9", "abc" or "0" leave it at 0 and
            // the request is rejected. ListTask does not apply this rule and accepts a comma
            // separated list.
            long AssignToId = 0;
            long.TryParse(_Request.AssignToIds, out AssignToId);
            if (AssignToId == 0)
            {
                return "Assign to id can not be blank.";
            }
            return string.Empty;
        }

        /// <summary>
        /// Needs a non-zero TaskId and a Comment that is neither null nor empty. A comment made
        /// only of spaces passes.
        /// </summary>
        private string ValidateSubmitTaskRequest(TaskReplyViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (Convert.ToInt64(_Request.TaskId) == 0)
            {
                return "Task id can not be blank.";
            }

            // Only the comment text is checked; the reply's other fields go to the data layer as
            // sent.
            if (string.IsNullOrEmpty(_Request.Comment))
            {
                return "Comment can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Reads Filter.SeriesId without first checking Filter for null, so a request with no
        /// filter throws here. GetSeriesStudentList's catch turns that into the generic list error.
        /// </summary>
        private string ValidateGetSeriesStudentListRequest(CommonPagingFilterRequest<SeriesStudentsRequestViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            // Status is not checked here, because GetSeriesStudentList sets it itself before each
            // query.
            if (_Request.Filter.SeriesId == 0)
            {
                return "Series id can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Extends ValidateGetSeriesStudentListRequest with a Status check, because
        /// GetSeriesStudentPagingList passes the caller's status straight to the data layer.
        /// </summary>
        private string ValidateGetSeriesStudentPagingListRequest(CommonPagingFilterRequest<SeriesStudentsRequestViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            if (_Request.Filter.SeriesId == 0)
            {
                return "Series id can not be blank.";
            }

            // A zero status is refused. A non-zero value is not compared against the
            // SeriesStudentRequestStatus values here.
            if (_Request.Filter.Status == 0)
            {
                return "Status can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// ModuleId validator for GetLastVisitTeacherDetail, with the same checks as the delete
        /// validators.
        /// </summary>
        private string ValidateGetLastVisitTeacherDetail(ModuleIdRequestModel _Request)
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
        /// ModuleId validator for GetManangeLessonDetail.
        /// </summary>
        private string ValidateGetManangeLessonDetail(ModuleIdRequestModel _Request)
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
        /// ModuleId validator for DeleteTask.
        /// </summary>
        private string ValidateDeleteTask(ModuleIdRequestModel _Request)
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
        /// Needs a teacher id, a non-empty CategoryIds string, an expertise that converts to a
        /// non-zero int, and a message. The checks run in that order, and the first failure is
        /// reported.
        /// </summary>
        private string ValidateAskForPrivateLesson(AskPrivateLessonViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (Convert.ToInt64(_Request.TeacherUserId) == 0)
            {
                return "Teacher id can not be blank.";
            }

            // CategoryIds is tested for emptiness only; it is not split or parsed here.
            if (string.IsNullOrEmpty(_Request.CategoryIds))
            {
                return "Lesson category can not be blank.";
            }

            if (Convert.ToInt32(_Request.ExpertiseId) == 0)
            {
                return "Expertise can not be blank.";
            }

            if (string.IsNullOrEmpty(_Request.Message))
            {
                return "Message can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Same two checks as the other paging validators. The int filter is not looked at.
        /// </summary>
        private string ValidateGetLessonList_RedeemBeat(CommonPagingFilterRequest<int> _Request)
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
        /// Unlike the series student validators, this one checks Filter for null before reading
        /// UserId, so a missing filter returns a message instead of throwing.
        /// </summary>
        private string ValidateGetUserTeachingLessonList(CommonPagingFilterRequest<UserLessonDetailViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            // A null filter and a zero UserId give the same text, so the caller cannot tell them
            // apart.
            if (_Request.Filter == null)
            {
                return "Userid can not be blank.";
            }
            else if (_Request.Filter.UserId == 0)
            {
                return "Userid can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Same checks and messages as ValidateGetUserTeachingLessonList, used by the learning-side
        /// list.
        /// </summary>
        private string ValidateGetUserLearningLessonList(CommonPagingFilterRequest<UserLessonDetailViewModel> _Request)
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
                return "Userid can not be blank.";
            }
            else if (_Request.Filter.UserId == 0)
            {
                return "Userid can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// The model is the task filter type, but only TaskId is checked.
        /// </summary>
        private string ValidateGetTaskDetail(TaskFilterViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (Convert.ToInt64(_Request.TaskId) == 0)
            {
                return "Task id can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Only UserJoinedSeriesId is required; other fields of the model are not read.
        /// </summary>
        private string ValidateGetStudentSeriesRequestStatus(SeriesStudentsRequestViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (Convert.ToInt64(_Request.UserJoinedSeriesId) == 0)
            {
                return "Series joined id can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Only LessonId is required for the lesson-detail lookup.
        /// </summary>
        private string ValidateGetPromoteLessonDetail(PromoteLessonNotificationViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (Convert.ToInt64(_Request.LessonId) == 0)
            {
                return "Lesson id can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Needs both SeriesId and UserJoinedSeriesId. SeriesId is checked first, so when both are
        /// zero the series message is returned.
        /// </summary>
        private string ValidateGetSeriesRequestStatusDetail(PromoteLessonNotificationViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (Convert.ToInt64(_Request.SeriesId) == 0)
            {
                return "Series id can not be blank.";
            }

            // The message calls UserJoinedSeriesId the request id.
            if (Convert.ToInt64(_Request.UserJoinedSeriesId) == 0)
            {
                return "Request id can not be blank.";
            }

            return string.Empty;
        }
    }
}
