using PrivoRo.DataAccessLayer.Common;
using PrivoRo.DataAccessLayer.Discuss;
using PrivoRo.Models.Common;
using PrivoRo.Models.Discuss;
using PrivoRo.Utilities.PushNotification;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoRo.BusinessLayer.Discuss
{
    /// <summary>
    /// Business layer for discussion topics and comments. Each public method validates the request,
    /// then calls DiscussDAL. Validation failures come back as error 102 with the validator's
    /// message. Exceptions are logged and come back as error 101 with a fixed text.
    /// </summary>
    public class DiscussBL
    {
        private PrivoRo.DataAccessLayer.Discuss.DiscussDAL _DiscussDAL;

        public DiscussBL()
        {
            // Each DiscussBL builds its own DiscussDAL, so instances do not share a data layer
            // object.
            _DiscussDAL = new PrivoRo.DataAccessLayer.Discuss.DiscussDAL();
        }

        #region Get Detail from database

        /// <summary>
        /// This method performs the following operation
        /// a) Validation of request
        /// b) Set the customize parameter required for this module
        /// c) Calling DAL method to get  detail from database.
        /// </summary>
        public CommonServiceResponse<AdvancedTopicViewModel> GetLastVisitTopicDetail(ModuleIdRequestModel _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetLastVisitTopicDetail function called.");

            CommonServiceResponse<AdvancedTopicViewModel> _Response = new CommonServiceResponse<AdvancedTopicViewModel>();

            try
            {
                //Check for validation
                string ValidationMessage = ValidateGetLastVisitTopicDetail(_Request);
                // Validators return string.Empty on success. Any other string is the message sent
                // to the caller.
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ResultsStatus.CustomError;
                    _Response.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationMessage
                    };
                    return _Response;
                }

                // On success the data layer's response object replaces the one created above, so
                // its Result and values are passed through unchanged.
                _Response = _DiscussDAL.GetLastVisitTopicDetail(_Request.ModuleId, UserId);
            }
            catch (Exception _Exception)
            {
                // The exception details go only to the log. The caller receives the generic text
                // below.
                logger.Error(_Exception);
                _Response.Result = (int)ResultsStatus.CustomError;
                _Response.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in getting details."
                };
            }

            return _Response;
        }

        /// <summary>
        /// This method performs the following operation
        /// a) Validation of request
        /// b) Set the customize parameter required for this module
        /// c) Calling DAL method to get topic list from database.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> GetFindTopicList(CommonPagingFilterRequest<int> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetFindTopicList function called.");

            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>>();

            try
            {
                //Check for validation
                string ValidationMessage = ValidateGetFindTopicList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ResultsStatus.CustomError;
                    _Response.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationMessage
                    };
                    return _Response;
                }

                _Response = _DiscussDAL.GetFindTopicList(_Request, UserId);
            }
            catch (Exception _Exception)
            {
                logger.Error(_Exception);
                _Response.Result = (int)ResultsStatus.CustomError;
                _Response.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in getting the list."
                };
            }

            return _Response;
        }

        /// <summary>
        /// This method performs the following operation
        /// a) Validation of request
        /// b) Set the customize parameter required for this module
        /// c) Calling DAL method to get topic list from database.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> GetSearchFindTopicList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetSearchFindTopicList function called.");

            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>>();

            try
            {
                //Check for validation
                string ValidationMessage = ValidateGetSearchFindTopicList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ResultsStatus.CustomError;
                    _Response.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationMessage
                    };
                    return _Response;
                }

                _Response = _DiscussDAL.GetSearchFindTopicList(_Request, UserId);
            }
            catch (Exception _Exception)
            {
                logger.Error(_Exception);
                _Response.Result = (int)ResultsStatus.CustomError;
                _Response.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in getting the list."
                };
            }

            return _Response;
        }

        /// <summary>
        /// This method performs the following operation
        /// a) Validation of request
        /// b) Set the customize parameter required for this module
        /// c) Calling DAL method to get topic comment list from database.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<TopicCommentViewModel>>> GetTopicCommentList(CommonPagingFilterRequest<TopicCommentsRequestViewModel> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetTopicCommentList function called.");

            CommonServiceResponse<CommonPagingResultContainer<List<TopicCommentViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<TopicCommentViewModel>>>();

            try
            {
                //Check for validation
                string ValidationMessage = ValidateGetTopicCommentList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ResultsStatus.CustomError;
                    _Response.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationMessage
                    };
                    return _Response;
                }

                _Response = _DiscussDAL.GetTopicCommentList(_Request, UserId);
            }
            catch (Exception _Exception)
            {
                logger.Error(_Exception);
                _Response.Result = (int)ResultsStatus.CustomError;
                _Response.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in getting details."
                };
            }

            return _Response;
        }

        /// <summary>
        /// This method performs the following operation
        /// a) Validation of request
        /// b) Set the customize parameter required for this module
        /// c) Calling DAL method to get topic comment list from database.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<TopicCommentViewModel>>> GetTopicCommentListForNotification(CommonPagingFilterRequest<TopicCommentsRequestViewModel> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetTopicCommentListForNotification function called.");

            CommonServiceResponse<CommonPagingResultContainer<List<TopicCommentViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<TopicCommentViewModel>>>();

            try
            {
                //Check for validation
                string ValidationMessage = ValidateGetTopicCommentListForNotification(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ResultsStatus.CustomError;
                    _Response.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationMessage
                    };
                    return _Response;
                }

                _Response = _DiscussDAL.GetTopicCommentListForNotification(_Request, UserId);
            }
            catch (Exception _Exception)
            {
                logger.Error(_Exception);
                _Response.Result = (int)ResultsStatus.CustomError;
                _Response.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in getting list."
                };
            }

            return _Response;
        }

        /// <summary>
        /// This method performs the following operation
        /// a) Validation of request
        /// b) Set the customize parameter required for this module
        /// c) Calling DAL method to get topic comment list from database.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<TopicCommentViewModel>>> GetTopicLatestCommentList(CommonPagingFilterRequest<TopicCommentsRequestViewModel> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetTopicLatestCommentList function called.");

            CommonServiceResponse<CommonPagingResultContainer<List<TopicCommentViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<TopicCommentViewModel>>>();

            try
            {
                //Check for validation
                string ValidationMessage = ValidateGetTopicLatestCommentList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ResultsStatus.CustomError;
                    _Response.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationMessage
                    };
                    return _Response;
                }

                _Response = _DiscussDAL.GetTopicLatestCommentList(_Request, UserId);
            }
            catch (Exception _Exception)
            {
                logger.Error(_Exception);
                _Response.Result = (int)ResultsStatus.CustomError;
                _Response.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in getting list."
                };
            }

            return _Response;
        }

        /// <summary>
        /// This method performs the following operation
        /// a) Validation of request
        /// b) Set the customize parameter required for this module
        /// c) Calling DAL method to get user topic list from database.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> GetUserTopicList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetUserTopicList function called.");

            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>>();

            try
            {
                //Check for validation
                string ValidationMessage = ValidateGetUserTopicList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ResultsStatus.CustomError;
                    _Response.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationMessage
                    };
                    return _Response;
                }

                _Response = _DiscussDAL.GetUserTopicList(_Request, UserId);
            }
            catch (Exception _Exception)
            {
                logger.Error(_Exception);
                _Response.Result = (int)ResultsStatus.CustomError;
                _Response.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in getting the list."
                };
            }

            return _Response;
        }
        #endregion

        #region Create, Update and Delete detail in database

        /// <summary>
        /// This method performs the following operation
        /// a) Validation of request
        /// b) Set the customize parameter required for this module
        /// c) Call the DAL method to create details.
        /// </summary>
        public CommonServiceResponse<long> CreateTopic(TopicViewModel _Request, Int64 UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: CreateTopic function called.");

            CommonServiceResponse<Int64> _Response = new CommonServiceResponse<Int64>();

            try
            {
                //Check for validation
                string ValidationMessage = ValidateCreateTopic(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ResultsStatus.CustomError;
                    _Response.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationMessage
                    };
                    return _Response;
                }

                // IPAddress is passed straight to the data layer. It is not checked here.
                _Response = _DiscussDAL.CreateTopic(_Request, UserId, IPAddress);
            }
            catch (Exception _Exception)
            {
                logger.Error(_Exception);
                _Response.Result = (int)ResultsStatus.CustomError;
                _Response.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in create topic."
                };
            }

            return _Response;
        }

        /// <summary>
        /// This method performs the following operation
        /// a) Validation of request
        /// b) Set the customize parameter required for this module
        /// c) Call the DAL method to update details.
        /// </summary>
        public CommonServiceResponse<bool> UpdateTopic(TopicViewModel _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: UpdateTopic function called.");

            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                //Check for validation
                string ValidationMessage = ValidateUpdateTopic(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ResultsStatus.CustomError;
                    _Response.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationMessage
                    };
                    return _Response;
                }

                _Response = _DiscussDAL.UpdateTopic(_Request, UserId);
            }
            catch (Exception _Exception)
            {
                logger.Error(_Exception);
                _Response.Result = (int)ResultsStatus.CustomError;
                _Response.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in update topic."
                };
            }

            return _Response;
        }

        /// <summary>
        /// This method performs the following operation
        /// a) Validation of request
        /// b) Set the customize parameter required for this module
        /// c) Call the DAL method to delete details.
        /// </summary>
        public CommonServiceResponse<bool> DeleteTopic(ModuleIdRequestModel _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: DeleteTopic function called.");

            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                //Check for validation
                string ValidationMessage = ValidatDeleteTopic(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ResultsStatus.CustomError;
                    _Response.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationMessage
                    };
                    return _Response;
                }

                // Only ModuleId is forwarded, as the id of the topic to delete, together with the
                // acting user.
                _Response = _DiscussDAL.DeleteTopic(_Request.ModuleId, UserId);
            }
            catch (Exception _Exception)
            {
                logger.Error(_Exception);
                _Response.Result = (int)ResultsStatus.CustomError;
                _Response.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in delete topic."
                };
            }

            return _Response;
        }

        /// <summary>
        /// This method performs the following operation
        /// a) Validation of request
        /// b) Set the customize parameter required for this module
        /// c) Call the DAL method to update details.
        /// </summary>
        public CommonServiceResponse<bool> MakeTopicPublishUnPublish(MakePublishUnPublishRequest _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: MakeTopicPublishUnPublish function called.");

            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                //Check for validation
                string ValidationMessage = ValidatMakeTopicPublishUnPublish(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ResultsStatus.CustomError;
                    _Response.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationMessage
                    };
                    return _Response;
                }

                // The whole request goes to the data layer. Only its ModuleId is checked here.
                _Response = _DiscussDAL.MakeTopicPublishUnPublish(_Request, UserId);
            }
            catch (Exception _Exception)
            {
                logger.Error(_Exception);
                _Response.Result = (int)ResultsStatus.CustomError;
                _Response.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in updating topic publish detail."
                };
            }

            return _Response;
        }

        /// <summary>
        /// This method performs the following operation
        /// a) Validation of request
        /// b) Set the customize parameter required for this module
        /// c) Call the DAL method to create details.
        /// </summary>
        public CommonServiceResponse<TopicCommentViewModel> CreateComment(TopicCommentViewModel _Request, Int64 UserId, Int32 UserTimeStamp, string IPAddress)
        {
            logger.Info("Business Logic engine: CreateComment function called.");

            CommonServiceResponse<TopicCommentViewModel> _Response = new CommonServiceResponse<TopicCommentViewModel>();

            try
            {
                //Check for validation
                string ValidationMessage = ValidateCreateComment(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ResultsStatus.CustomError;
                    _Response.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationMessage
                    };
                    return _Response;
                }

                long TopicUserId = 0;

                // TopicUserId comes back through the out parameter and is the id of the user to
                // alert; it starts at 0 so that nothing is sent unless the data layer supplies a
                // positive id.
                _Response = _DiscussDAL.CreateComment(_Request, UserId, UserTimeStamp, IPAddress, out TopicUserId);

                //Sending Notification....
                if (TopicUserId > 0)
                {
                    // This runs after the comment has been stored. A failed send is logged by
                    // SendNotification and leaves the data layer's response as it is.
                    MobileNotification.SendNotification(TopicUserId, (int)NotificationSendTo.TopicComment);
                }
            }
            catch (Exception _Exception)
            {
                logger.Error(_Exception);
                _Response.Result = (int)ResultsStatus.CustomError;
                _Response.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in adding comment."
                };
            }

            return _Response;
        }

        /// <summary>
        /// This method performs the following operation
        /// a) Validation of request
        /// b) Set the customize parameter required for this module
        /// c) Call the DAL method to delete details.
        /// </summary>
        public CommonServiceResponse<bool> DeleteComment(ModuleIdRequestModel _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: DeleteComment function called.");

            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();

            try
            {
                //Check for validation
                string ValidationMessage = ValidatDeleteComment(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ResultsStatus.CustomError;
                    _Response.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationMessage
                    };
                    return _Response;
                }

                // Only ModuleId is forwarded, as the id of the comment to delete.
                _Response = _DiscussDAL.DeleteComment(_Request.ModuleId, UserId);
            }
            catch (Exception _Exception)
            {
                logger.Error(_Exception);
                _Response.Result = (int)ResultsStatus.CustomError;
                _Response.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in delete comment."
                };
            }

            return _Response;
        }

        /// <summary>
        /// This method performs the following operation
        /// a) Validation of request
        /// b) Set the customize parameter required for this module
        /// c) Calling DAL method to get topic list from database.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> GetMyThreadList(CommonPagingFilterRequest<int> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetMyThreadList function called.");

            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>>();

            try
            {
                //Check for validation
                string ValidationMessage = ValidateGetMyThreadList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ResultsStatus.CustomError;
                    _Response.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationMessage
                    };
                    return _Response;
                }

                _Response = _DiscussDAL.GetMyThreadList(_Request, UserId);
            }
            catch (Exception _Exception)
            {
                logger.Error(_Exception);
                _Response.Result = (int)ResultsStatus.CustomError;
                _Response.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in getting the list."
                };
            }

            return _Response;
        }

        /// <summary>
        /// This method performs the following operation
        /// a) Validation of request
        /// b) Set the customize parameter required for this module
        /// c) Calling DAL method to get topic list from database.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> GetSearchMyThreadList(CommonPagingFilterRequest<string> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetSearchMyThreadList function called.");

            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>>();

            try
            {
                //Check for validation
                string ValidationMessage = ValidateGetSearchMyThreadList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ResultsStatus.CustomError;
                    _Response.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationMessage
                    };
                    return _Response;
                }

                _Response = _DiscussDAL.GetSearchMyThreadList(_Request, UserId);
            }
            catch (Exception _Exception)
            {
                logger.Error(_Exception);
                _Response.Result = (int)ResultsStatus.CustomError;
                _Response.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in getting the list."
                };
            }

            return _Response;
        }

        #endregion


        /// <summary>
        /// This method performs the following operation
        /// a) Validation of request
        /// b) Set the customize parameter required for this module
        /// c) Calling DAL method to get user topic list from database.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> GetUserTopicList_RedeemBeat(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetUserTopicList_RedeemBeat function called.");

            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>>();

            try
            {
                //Check for validation
                string ValidationMessage = ValidateGetUserTopicList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ResultsStatus.CustomError;
                    _Response.Error_value = new CommonCustomError()
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationMessage
                    };
                    return _Response;
                }

                _Response = _DiscussDAL.GetUserTopicList_RedeemBeat(_Request, UserId);
            }
            catch (Exception _Exception)
            {
                logger.Error(_Exception);
                _Response.Result = (int)ResultsStatus.CustomError;
                _Response.Error_value = new CommonCustomError()
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in getting the list."
                };
            }

            return _Response;
        }

        /// <summary>
        /// Calls the DAL method to like or unlike a topic.
        /// </summary>
        public CommonServiceResponse<long> MakeTopicLikeUnlike(ModuleIdRequestModel _Request, Int64 UserId)
        {
            // This has no validation, logging or try/catch. A null request or a data layer
            // exception reaches the caller instead of becoming an error 101 or 102 response.
            return _DiscussDAL.MakeTopicLikeUnlike(_Request, UserId);
        }

        #region Validation Methods

        /// <summary>
        /// This function will validate request parameter in the 
        /// "GetTopicCommentList" function. 
        /// If any parameter is missing it will return error message 
        /// otherwise blank string.
        /// </summary>
        private string ValidateGetTopicCommentList(CommonPagingFilterRequest<TopicCommentsRequestViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Page indexes are counted from 1, so 0 means the caller did not set one.
            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            if (_Request.Filter.TopicId == 0)
            {
                return "Topic id can not be blank.";
            }

            // From page 2 onward a comment id is required. On page 1 the comment id may be 0.
            if (_Request.PageIndex > 1 && _Request.Filter.CommentId == 0)
            {
                return "Comment id can no be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// This function will validate request parameter in the 
        /// "GetTopicCommentListForNotification" function. 
        /// If any parameter is missing it will return error message 
        /// otherwise blank string.
        /// </summary>
        private string ValidateGetTopicCommentListForNotification(CommonPagingFilterRequest<TopicCommentsRequestViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            if (_Request.Filter.TopicId == 0)
            {
                return "Topic id can not be blank.";
            }

            // Unlike the plain comment list, this check does not depend on the page index. A
            // comment id is required on every page, including page 1.
            if (_Request.Filter.CommentId == 0)
            {
                return "Comment id can no be blank.";
            }


            return string.Empty;
        }

        /// <summary>
        /// This function will validate request parameter in the 
        /// "GetTopicLatestCommentList" function. 
        /// If any parameter is missing it will return error message 
        /// otherwise blank string.
        /// </summary>
        private string ValidateGetTopicLatestCommentList(CommonPagingFilterRequest<TopicCommentsRequestViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Unlike the other comment lists, this one has no page index check, so a page index of
            // 0 is accepted.
            if (_Request.Filter.TopicId == 0)
            {
                return "Topic id can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// This function will validate request parameter in the 
        /// "CreateComment" function. 
        /// If any parameter is missing it will return error message 
        /// otherwise blank string.
        /// </summary>
        private string ValidateCreateComment(TopicCommentViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            try
            {
                // The parsed value is thrown away. Only an ArgumentException matters here, and it
                // is turned into the "not supported" message. A type the enum does not define has
                // no name, and parsing none throws ArgumentNullException, an ArgumentException.
                Enum.Parse(typeof(CommentType), Enum.GetName(typeof(CommentType), _Request.CommentType), true);
            }
            catch (ArgumentException)
            {
                return "Given type is not supported.";
            }

            // Text comments need CommentText, and Audio, Video and Image comments need MediaURL.
            if (_Request.CommentType == CommentType.Text)
            {
                if (string.IsNullOrEmpty(_Request.CommentText))
                {
                    return "Comment can not be blank.";
                }
            }
            else if (_Request.CommentType == CommentType.Audio)
            {
                if (string.IsNullOrEmpty(_Request.MediaURL))
                {
                    return "Media can not be blank.";
                }
            }
            else if (_Request.CommentType == CommentType.Video)
            {
                if (string.IsNullOrEmpty(_Request.MediaURL))
                {
                    return "Media can not be blank.";
                }
            }
            else if (_Request.CommentType == CommentType.Image)
            {
                if (string.IsNullOrEmpty(_Request.MediaURL))
                {
                    return "Media can not be blank.";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// This function will validate request parameter in the 
        /// "GetLastVisitTopicDetail" function. 
        /// If any parameter is missing it will return error message 
        /// otherwise blank string.
        /// </summary>
        private string ValidateGetLastVisitTopicDetail(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // A ModuleId of 0 is treated as "not given". Other values, including negative ones,
            // pass.
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// This function will validate request parameter in the 
        /// "GetFindTopicList" function. 
        /// If any parameter is missing it will return error message 
        /// otherwise blank string.
        /// </summary>
        private string ValidateGetFindTopicList(CommonPagingFilterRequest<int> _Request)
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
        /// This function will validate request parameter in the 
        /// "GetSearchFindTopicList" function. 
        /// If any parameter is missing it will return error message 
        /// otherwise blank string.
        /// </summary>
        private string ValidateGetSearchFindTopicList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request)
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
        /// This function will validate request parameter in the 
        /// "GetUserTopicList" function. 
        /// If any parameter is missing it will return error message 
        /// otherwise blank string.
        /// </summary>
        private string ValidateGetUserTopicList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request)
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
        /// This function will validate request parameter in the 
        /// "CreateTopic" function. 
        /// If any parameter is missing it will return error message 
        /// otherwise blank string.
        /// </summary>
        private string ValidateCreateTopic(TopicViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // IsNullOrEmpty lets a title made only of whitespace through.
            if (string.IsNullOrEmpty(_Request.Title))
            {
                return "Title can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// This function will validate request parameter in the 
        /// "UpdateTopic" function. 
        /// If any parameter is missing it will return error message 
        /// otherwise blank string.
        /// </summary>
        private string ValidateUpdateTopic(TopicViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Updates need an existing topic id, while CreateTopic only requires a title.
            if (_Request.TopicId == 0)
            {
                return "Topic id can not be blank.";
            }

            if (string.IsNullOrEmpty(_Request.Title))
            {
                return "Title can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// This function will validate request parameter in the 
        /// "DeleteTopic" function. 
        /// If any parameter is missing it will return error message 
        /// otherwise blank string.
        /// </summary>
        private string ValidatDeleteTopic(ModuleIdRequestModel _Request)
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
        /// This function will validate request parameter in the 
        /// "MakeTopicPublishUnPublish" function. 
        /// If any parameter is missing it will return error message 
        /// otherwise blank string.
        /// </summary>
        private string ValidatMakeTopicPublishUnPublish(MakePublishUnPublishRequest _Request)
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
        /// This function will validate request parameter in the 
        /// "DeleteComment" function. 
        /// If any parameter is missing it will return error message 
        /// otherwise blank string.
        /// </summary>
        private string ValidatDeleteComment(ModuleIdRequestModel _Request)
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
        /// This function will validate request parameter in the 
        /// "GetMyThreadList" function. 
        /// If any parameter is missing it will return error message 
        /// otherwise blank string.
        /// </summary>
        private string ValidateGetMyThreadList(CommonPagingFilterRequest<int> _Request)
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
        /// This function will validate request parameter in the 
        /// "GetSearchMyThreadList" function. 
        /// If any parameter is missing it will return error message 
        /// otherwise blank string.
        /// </summary>
        private string ValidateGetSearchMyThreadList(CommonPagingFilterRequest<string> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            // Both this null check and the one below give the same message. A search text made
            // only of whitespace passes both.
            if (_Request.Filter == null)
            {
                return "Search text can not be blank.";
            }

            if (string.IsNullOrEmpty(_Request.Filter))
            {
                return "Search text can not be blank.";
            }

            return string.Empty;
        }

        #endregion

        /// <summary>
        /// One static logger is shared by all instances. Its name comes from this class.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
    }
}
