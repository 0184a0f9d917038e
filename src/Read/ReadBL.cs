/*
 * Validates incoming article and favorite-list requests and hands the accepted ones to a ReadDAL
 * instance, wrapping every outcome in a CommonServiceResponse. Each public method follows one
 * sequence: log the call, run its private Validate method, then either return a Validation-coded
 * failure built locally or replace the response with the one the data layer returns. Any exception
 * thrown during validation or the data call is logged and turned into an Exception-coded failure
 * with a fixed message instead of propagating. The only state is the per-instance ReadDAL and a
 * static logger shared by all instances, and the methods need no particular call order.
 */
using PrivoRo.DataAccessLayer.Read;
using PrivoRo.Models.Common;
using PrivoRo.Models.Read;
using PrivoRo.Utilities;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoRo.BusinessLayer.Read
{
    /// <summary>
    /// Business-layer facade over ReadDAL. It adds input checks and exception-to-error conversion,
    /// and does not change the results the data layer returns. The only other logic is the user-id
    /// choice in GetUserArticleList_RedeemBeat.
    /// </summary>
    public class ReadBL
    {
        #region ClassLevelVariables
        /// <summary>
        /// Created once in the constructor and reused by every public method of this instance; it
        /// is never reassigned afterwards.
        /// </summary>
        private ReadDAL _ReadDAL;
        /// <summary>
        /// Static NLog logger named after this class and shared by all ReadBL instances; Info
        /// records each call and Error records each caught exception.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        #endregion ClassLevelVariables

        #region Constructor
        public ReadBL()
        {
            // The data layer is built here, so any exception from ReadDAL's constructor surfaces
            // when ReadBL is created, outside the try blocks of the public methods.
            _ReadDAL = new ReadDAL();
        }
        #endregion Constructor

        #region PublicFunction

        /// <summary>
        /// Returns a page of articles for the given user. After ValidateGetArticleList accepts the
        /// request, it passes to the data layer unchanged, and the paging container and list come
        /// entirely from ReadDAL.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> GetArticleList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetArticleList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>>();
            try
            {
                // Validation runs inside the try, so an exception thrown while checking the
                // request is reported the same way as a data-layer exception.
                string ValidationMessage = ValidateGetArticleList(_Request);
                // Validators return string.Empty exactly when the request is acceptable. Any other
                // string is the user-facing reason, copied into ErrorText with the Validation code
                // while Result is set to Failure.
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationMessage };
                    return _Response;
                }

                // The locally built response is discarded and replaced by the data layer's own
                // response object, so Result, Error_value and the success data are whatever
                // ReadDAL sets.
                _Response = _ReadDAL.GetArticleList(_Request, UserId);
            }
            catch (Exception ex)
            {
                // If ReadDAL throws, the assignment above never runs, so the failure fields are
                // written onto the empty response created at the start. The exception detail goes
                // only to the log, and the caller sees just the fixed text.
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting article list." };
            }
            return _Response;
        }

        /// <summary>
        /// Fetches one article by its module id. Only ModuleId is forwarded; any other fields on
        /// the request are ignored.
        /// </summary>
        public CommonServiceResponse<ReadDetailViewModel> GetArticleDetail(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetArticleDetail function called.");
            CommonServiceResponse<ReadDetailViewModel> _Response = new CommonServiceResponse<ReadDetailViewModel>();
            try
            {
                string ValidationMessage = ValidateGetArticleDetail(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ReadDAL.GetArticleDetail(_Request.ModuleId, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting article detail." };
            }
            return _Response;
        }

        /// <summary>
        /// Search variant of GetArticleList. Its validator also requires a non-empty Filter before
        /// the whole request is passed to ReadDAL.GetArticleListBySearch.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> GetArticleListBySearch(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetArticleListBySearch function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>>();
            try
            {
                // A request with PageIndex 0 and an empty Filter reports only the page-index
                // message, because the validator stops at the first failing check.
                string ValidationMessage = ValidateGetArticleListBySearch(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ReadDAL.GetArticleListBySearch(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in search articles." };
            }
            return _Response;
        }

        /// <summary>
        /// Same validation as GetArticleDetail, but the module id goes to
        /// ReadDAL.GetLastVisitArticleDetail. On an exception the error text matches
        /// GetArticleDetail's, so callers cannot tell the two apart by message.
        /// </summary>
        public CommonServiceResponse<ReadDetailViewModel> GetLastVisitArticleDetail(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetLastVisitArticleDetail function called.");
            CommonServiceResponse<ReadDetailViewModel> _Response = new CommonServiceResponse<ReadDetailViewModel>();
            try
            {
                string ValidationMessage = ValidateGetLastVisitArticleDetail(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ReadDAL.GetLastVisitArticleDetail(_Request.ModuleId, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting article detail." };
            }
            return _Response;
        }

        /// <summary>
        /// Paged article list tied to the caller's UserId. Validation only requires a non-zero
        /// PageIndex, and the request is forwarded whole.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> GetUserArticleList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetLastVisitArticleDetail function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>>();
            try
            {
                string ValidationMessage = ValidateGetUserArticleList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ReadDAL.GetUserArticleList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting article list." };
            }
            return _Response;
        }
        /// <summary>
        /// Creates an article. On success the response carries a ModuleIdRequestModel produced by
        /// the data layer, and the caller's IPAddress is passed through untouched. No article id is
        /// required, because ValidateAddNewArticle checks only the title and description.
        /// </summary>
        public CommonServiceResponse<ModuleIdRequestModel> AddNewArticle(ReadDetailViewModel _Request, long UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: AddNewArticle function called.");
            CommonServiceResponse<ModuleIdRequestModel> _Response = new CommonServiceResponse<ModuleIdRequestModel>();
            try
            {
                string ValidationMessage = ValidateAddNewArticle(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ReadDAL.AddNewArticle(_Request, UserId, IPAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in saving the article." };
            }
            return _Response;
        }

        /// <summary>
        /// Loads an article by module id through ReadDAL.GetManageArticleDetail. Validation and the
        /// exception text match GetArticleDetail; only the data-layer call differs.
        /// </summary>
        public CommonServiceResponse<ReadDetailViewModel> GetManageArticleDetail(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetManageArticleDetail function called.");
            CommonServiceResponse<ReadDetailViewModel> _Response = new CommonServiceResponse<ReadDetailViewModel>();
            try
            {
                string ValidationMessage = ValidateGetManageArticleDetail(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ReadDAL.GetManageArticleDetail(_Request.ModuleId, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting article detail." };
            }
            return _Response;
        }

        /// <summary>
        /// Updates an existing article. Unlike AddNewArticle, the validator also demands a non-zero
        /// ArticleId, so a model with ArticleId 0 is rejected before it reaches the data layer.
        /// </summary>
        public CommonServiceResponse<bool> UpdateArticleDetail(ReadDetailViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: UpdateArticleDetail function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();
            try
            {
                string ValidationMessage = ValidateUpdateArticleDetail(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ReadDAL.UpdateArticleDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in updating the article." };
            }
            return _Response;
        }

        /// <summary>
        /// Deletes the article identified by ModuleId; the bool payload is whatever
        /// ReadDAL.DeleteArticle reports.
        /// </summary>
        public CommonServiceResponse<bool> DeleteArticle(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: DeleteArticle function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();
            try
            {
                string ValidationMessage = ValidateDeleteArticle(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ReadDAL.DeleteArticle(_Request.ModuleId, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in deleting the article." };
            }
            return _Response;
        }

        /// <summary>
        /// Changes the publish state of an article. Validation checks only ModuleId, and the rest
        /// of MakePublishUnPublishRequest goes to the data layer without any check here.
        /// </summary>
        public CommonServiceResponse<bool> MakeArticlePublishUnPublish(MakePublishUnPublishRequest _Request, long UserId)
        {
            logger.Info("Business Logic engine: MakeArticlePublishUnPublish function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();
            try
            {
                string ValidationMessage = ValidateMakeArticlePublishUnPublish(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ReadDAL.MakeArticlePublishUnPublish(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in updating publish detail." };
            }
            return _Response;
        }
        /// <summary>
        /// Paged list of the user's favorite articles, with the same PageIndex rule as the other
        /// list methods.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> GetUserFavoriteArticleList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetUserFavoriteArticleList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>>();
            try
            {
                string ValidationMessage = ValidateGetUserFavoriteArticleList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ReadDAL.GetUserFavoriteArticleList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting article list." };
            }
            return _Response;
        }
        /// <summary>
        /// Favorite-list search: like GetUserFavoriteArticleList, but its validator also rejects a
        /// null or empty Filter. A whitespace-only filter still passes, since only IsNullOrEmpty is
        /// used.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> GetSearchFavoriteArticleList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetUserFavoriteArticleList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>>();
            try
            {
                string ValidationMessage = ValidateGetSearchFavoriteArticleList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ReadDAL.GetSearchFavoriteArticleList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting article list." };
            }
            return _Response;
        }
        /// <summary>
        /// Adds the article to the user's favorites and returns a long produced by ReadDAL. Only
        /// ModuleId, UserId and IPAddress reach the data layer.
        /// </summary>
        public CommonServiceResponse<long> AddArticleInFavoriteList(ModuleIdRequestModel _Request, long UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: AddArticleInFavoriteList function called.");
            CommonServiceResponse<long> _Response = new CommonServiceResponse<long>();
            try
            {
                string ValidationMessage = ValidateAddArticleInFavoriteList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ReadDAL.AddArticleInFavoriteList(_Request.ModuleId, UserId, IPAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in adding article to favorite list." };
            }
            return _Response;
        }

        /// <summary>
        /// Counterpart of AddArticleInFavoriteList with a bool result instead of a long; the
        /// validation is identical.
        /// </summary>
        public CommonServiceResponse<bool> RemoveArticleFromFavoriteList(ModuleIdRequestModel _Request, long UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: RemoveArticleFromFavoriteList function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();
            try
            {
                string ValidationMessage = ValidateRemoveArticleFromFavoriteList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ReadDAL.RemoveArticleFromFavoriteList(_Request.ModuleId, UserId, IPAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in removing article from favorite list." };
            }
            return _Response;
        }
        /// <summary>
        /// Paged article list where Filter, when it holds text, chooses whose articles are listed
        /// in place of the caller's UserId.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> GetUserArticleList_RedeemBeat(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetUserArticleList_RedeemBeat function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<ReadDetailViewModel>>>();
            try
            {
                string ValidationMessage = ValidateGetUserArticleList_RedeemBeat(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidationMessage };
                    return _Response;
                }

                // Filter selects the user id. Null or empty means the caller's own UserId, and any
                // other text is parsed as a long. Example: Filter "42" lists for user 42, while
                // Filter null or "" lists for UserId.
                if (_Request.Filter != null)
                {
                    if (!string.IsNullOrEmpty(_Request.Filter))
                    {
                        // Convert.ToInt64 throws on text that is not a valid 64-bit integer, such
                        // as "abc" or a number beyond long's range. That lands in the catch below
                        // and is reported as the generic list error, not as a validation message.
                        _Response = _ReadDAL.GetUserArticleList_RedeemBeat(_Request, Convert.ToInt64(_Request.Filter));
                    }
                    else
                    {
                        // An empty Filter ends up with the same call as a null one in the outer
                        // else.
                        _Response = _ReadDAL.GetUserArticleList_RedeemBeat(_Request, UserId);
                    }
                }
                else
                {
                    _Response = _ReadDAL.GetUserArticleList_RedeemBeat(_Request, UserId);
                }
            }
            catch (Exception ex)
            {
                // The parse failure and data-layer failures share this message, so the log is the
                // only place that tells them apart.
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting article list." };
            }
            return _Response;
        }
        #endregion PublicFunction

        #region PrivateFunction
        /// <summary>
        /// The list validators share one rule: a PageIndex of 0 counts as blank and is rejected,
        /// and any other value, negatives included, passes on. Checks run in order and the first
        /// failure is returned, so a null request never reaches the PageIndex read.
        /// </summary>
        private string ValidateGetArticleList(CommonPagingFilterRequest<string> _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            if (_Request.PageIndex == 0)
                return "Page index can not be blank.";
            return string.Empty;
        }

        private string ValidateGetArticleDetail(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            // ModuleId goes through Convert.ToInt64 before the zero test. If that conversion
            // throws, the exception reaches the calling method's catch and is reported with the
            // Exception code, not as a validation failure.
            if (Convert.ToInt64(_Request.ModuleId) == 0)
                return "ModuleId can not be blank.";
            return string.Empty;
        }
        private string ValidateGetArticleListBySearch(CommonPagingFilterRequest<string> _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            if (_Request.PageIndex == 0)
                return "Page index can not be blank.";
            // Search needs text: both null and "" are rejected. This check runs after the
            // PageIndex check, so a request failing both reports the page error.
            if (string.IsNullOrEmpty(_Request.Filter))
                return "Search data can not be blank.";
            return string.Empty;
        }

        /// <summary>
        /// Same ModuleId rule as ValidateGetArticleDetail, with the same messages.
        /// </summary>
        private string ValidateGetLastVisitArticleDetail(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            if (Convert.ToInt64(_Request.ModuleId) == 0)
                return "ModuleId can not be blank.";
            return string.Empty;
        }

        /// <summary>
        /// Same two checks as ValidateGetArticleList; Filter is not required here.
        /// </summary>
        private string ValidateGetUserArticleList(CommonPagingFilterRequest<string> _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            if (_Request.PageIndex == 0)
                return "Page index can not be blank.";
            return string.Empty;
        }
        /// <summary>
        /// Create checks: title first, then description. Each must be non-null and non-empty, while
        /// whitespace-only text is accepted. No other field of the model is validated.
        /// </summary>
        private string ValidateAddNewArticle(ReadDetailViewModel _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            if (string.IsNullOrEmpty(_Request.ArticleTitle))
                return "Artilce title can not be blank.";
            if (string.IsNullOrEmpty(_Request.Description))
                return "Artilce description can not be blank.";
            return string.Empty;
        }

        private string ValidateGetManageArticleDetail(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            if (Convert.ToInt64(_Request.ModuleId) == 0)
                return "ModuleId can not be blank.";
            return string.Empty;
        }

        private string ValidateUpdateArticleDetail(ReadDetailViewModel _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            // ArticleId is compared with zero directly, without Convert, and is checked before the
            // title, so a model missing both reports the id message.
            if (_Request.ArticleId == 0)
                return "ArtilceId can not be blank.";
            if (string.IsNullOrEmpty(_Request.ArticleTitle))
                return "Artilce title can not be blank.";
            if (string.IsNullOrEmpty(_Request.Description))
                return "Artilce description can not be blank.";
            return string.Empty;
        }

        /// <summary>
        /// A delete request is accepted on a non-zero ModuleId alone.
        /// </summary>
        private string ValidateDeleteArticle(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            if (Convert.ToInt64(_Request.ModuleId) == 0)
                return "ModuleId can not be blank.";
            return string.Empty;
        }

        /// <summary>
        /// Only the module id is checked; the publish state the request asks for is not validated
        /// here.
        /// </summary>
        private string ValidateMakeArticlePublishUnPublish(MakePublishUnPublishRequest _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            if (Convert.ToInt64(_Request.ModuleId) == 0)
                return "ModuleId can not be blank.";
            return string.Empty;
        }

        /// <summary>
        /// Same page-index rule as the other list validators.
        /// </summary>
        private string ValidateGetUserFavoriteArticleList(CommonPagingFilterRequest<string> _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            if (_Request.PageIndex == 0)
                return "Page index can not be blank.";
            return string.Empty;
        }

        /// <summary>
        /// Adding and removing a favorite use the same ModuleId rule.
        /// </summary>
        private string ValidateAddArticleInFavoriteList(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            if (Convert.ToInt64(_Request.ModuleId) == 0)
                return "ModuleId can not be blank.";
            return string.Empty;
        }

        private string ValidateRemoveArticleFromFavoriteList(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            if (Convert.ToInt64(_Request.ModuleId) == 0)
                return "ModuleId can not be blank.";
            return string.Empty;
        }

        /// <summary>
        /// This validator ignores Filter. Filter is parsed in GetUserArticleList_RedeemBeat only
        /// after this passes, so a non-numeric Filter shows up as an exception rather than as a
        /// validation message.
        /// </summary>
        private string ValidateGetUserArticleList_RedeemBeat(CommonPagingFilterRequest<string> _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            if (_Request.PageIndex == 0)
                return "Page index can not be blank.";
            return string.Empty;
        }
        /// <summary>
        /// Same two rules as ValidateGetArticleListBySearch, checked in the same order.
        /// </summary>
        private string ValidateGetSearchFavoriteArticleList(CommonPagingFilterRequest<string> _Request)
        {
            if (_Request == null)
                return "Request parameter is not initialized properly.";
            if (_Request.PageIndex == 0)
                return "Page index can not be blank.";
            if (string.IsNullOrEmpty(_Request.Filter))
                return "Search data can not be blank.";
            return string.Empty;
        }
        #endregion PrivateFunction
    }

}
