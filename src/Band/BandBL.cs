/*
 * Validates band requests and forwards them to a BandDAL data-access object, turning validation
 * failures and exceptions into failed CommonServiceResponse values rather than throwing. Most
 * public methods follow the same sequence. They log the call, then run a matching private
 * Validate* method, which returns string.Empty on success or the first error message it finds. A
 * non-empty message becomes a Failure result with ErrorCode.LogicalError. Otherwise the DAL's
 * response is returned unchanged, and any exception is logged and reported as
 * ErrorCode.SystemGeneralError with a fixed text. One BandDAL, created in the constructor, serves
 * every call on an instance, and the logger is static and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrivoRo.Models;
using PrivoRo.Utilities;
using PrivoRo.Models.Common;
using NLog;
using PrivoRo.DataAccessLayer.Band;
using PrivoRo.Models.Band;
using PrivoRo.Models.Media;
using System.Data.Odbc;

namespace PrivoRo.BusinessLayer.Band
{
    public class BandBL
    {
        /// <summary>
        /// Static, so every BandBL instance writes to the same NLog logger, which is named after
        /// this class by GetCurrentClassLogger.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The only data source for the class: every public method either returns this object's
        /// response directly or builds a failure response without touching it.
        /// </summary>
        BandDAL _BandDAL;
        /// <summary>
        /// Creates the DAL eagerly, so it exists before any public method runs; no other setup or
        /// call order is required before using the instance.
        /// </summary>
        public BandBL()
        {
            _BandDAL = new BandDAL();
        }

        #region Category-SubCategory
        /// <summary>
        /// Unlike the other public methods, this one has no validation, logging or try/catch, so
        /// any exception thrown by the DAL reaches the caller instead of becoming a failure
        /// response.
        /// </summary>
        public CommonServiceResponse<List<BandCategoryViewModel>> GetBandCategorySubCategoryList()
        {
            return _BandDAL.GetBandCategorySubCategoryList();
        }
        #endregion

        #region Browse Band
        /// <summary>
        /// Requires a non-null request with a non-zero CategoryId; UserId is passed to the DAL as
        /// given and is not checked here.
        /// </summary>
        public CommonServiceResponse<List<BandSubCategoryViewModel>> GetBandAllSubCategoryOfCategoryList(FilterSubCategoryList _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetBandAllSubCategoryOfCategoryList function called.");
            // Created before the try so the catch block always has an object to mark as failed.
            // The assignment from the DAL happens only after its call returns, so if the DAL
            // throws, this fresh object is the one that gets the error.
            CommonServiceResponse<List<BandSubCategoryViewModel>> returnValue = new CommonServiceResponse<List<BandSubCategoryViewModel>>();

            // Validation runs inside the try, so an exception thrown while validating, for example
            // by a Convert call, is reported as SystemGeneralError rather than LogicalError.
            try
            {
                string ValidationResult = ValidateGetBandAllSubCategoryOfCategoryList(_Request);
                // Validators return string.Empty on success and a message otherwise, so any
                // non-empty result means the request was rejected before reaching the database.
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    // LogicalError marks input rejected by this layer, which callers can tell
                    // apart from the SystemGeneralError set in the catch block; the validator's
                    // message is passed through as ErrorText.
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                // Replaces the whole response object, so Result, Error_value and data all come
                // from the DAL; this layer does not inspect or alter them.
                returnValue = _BandDAL.GetBandAllSubCategoryOfCategoryList(_Request, UserId);
            }
            catch (Exception ex)
            {
                // The full exception goes only to the log, while the caller receives just the
                // fixed ErrorText below.
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in getting band sub category list." };
            }

            return returnValue;
        }

        /// <summary>
        /// Searches the band sub category list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <param name="UserId">The user id.</param>
        /// <returns></returns>
        public CommonServiceResponse<List<BandSubCategoryViewModel>> SearchBandSubCategoryList(FilterSubCategoryList _Request, long UserId)
        {
            // Same pattern as the previous method, but its validator also requires non-empty
            // SearchData in addition to a non-zero CategoryId.
            logger.Info("Business Logic engine: SearchBandSubCategoryList function called.");
            CommonServiceResponse<List<BandSubCategoryViewModel>> returnValue = new CommonServiceResponse<List<BandSubCategoryViewModel>>();

            try
            {
                // Checks run in order (request, CategoryId, SearchData), and only the first
                // failing check's message is returned.
                string ValidationResult = ValidateSearchBandSubCategoryList(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                returnValue = _BandDAL.SearchBandSubCategoryList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                // The text matches the one used by GetBandAllSubCategoryOfCategoryList, so the
                // Error entry logged just above is what tells the two calls apart.
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in getting band sub category list." };
            }

            return returnValue;
        }

        /// <summary>
        /// Paged lookup whose validator checks only that the request exists and PageIndex is not
        /// zero; the string Filter is passed to the DAL without any check.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>> GetUserFavoriteBandList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetUserFavoriteBandList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>> returnValue = new CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>>();

            try
            {
                // PageIndex of 0 is rejected; any other value, including a negative one, is
                // accepted here.
                string ValidationResult = ValidateGetUserFavoriteBandList(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                // The paging container, including totals and the band list, is built entirely by
                // the DAL.
                returnValue = _BandDAL.GetUserFavoriteBandList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in getting band love list." };
            }

            return returnValue;
        }

        /// <summary>
        /// Searches the favorite band list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <param name="UserId">The user id.</param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>> SearchFavoriteBandList(CommonPagingFilterRequest<BandFilterRequest> _Request, long UserId)
        {
            // Paged search over the favorites; unlike GetUserFavoriteBandList it needs a non-null
            // BandFilterRequest Filter whose SearchString is not empty.
            logger.Info("Business Logic engine: SearchFavoriteBandList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>> returnValue = new CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>>();

            try
            {
                // For example, PageIndex 1 with Filter.SearchString "" fails with "Search text can
                // not be blank." and the DAL is never called.
                string ValidationResult = ValidateSearchFavoriteBandList(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                // UserId is passed separately from the request, so the request body alone does not
                // select whose favorites are searched.
                returnValue = _BandDAL.SearchFavoriteBandList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in seraching in favorite band list." };
            }

            return returnValue;
        }

        /// <summary>
        /// Adds the band to favorite list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <param name="UserId">The user id.</param>
        /// <param name="IPAddress">The ip address.</param>
        /// <returns></returns>
        public CommonServiceResponse<long> AddBandToFavoriteList(ModuleIdRequestModel _Request, long UserId, string IPAddress)
        {
            // Returns a long produced by the DAL; the only value this layer checks is ModuleId,
            // while UserId and IPAddress are forwarded unchanged.
            logger.Info("Business Logic engine: AddBandToFavoriteList function called.");
            CommonServiceResponse<long> returnValue = new CommonServiceResponse<long>();
            try
            {
                // A null request or a ModuleId that converts to 0 stops the call here with
                // LogicalError.
                string ValidationResult = ValidateAddBandToFavoriteList(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                // The DAL call, and so whatever it does for an already-favorited band, decides the
                // final Result.
                returnValue = _BandDAL.AddBandToFavoriteList(_Request, UserId, IPAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in adding band to favorite list." };
            }

            return returnValue;
        }

        /// <summary>
        /// Removes the band from favorite list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <param name="UserId">The user id.</param>
        /// <returns></returns>
        public CommonServiceResponse<bool> RemoveBandFromFavoriteList(ModuleIdRequestModel _Request, long UserId)
        {
            // Validation requires only a non-zero ModuleId; the boolean outcome is whatever the
            // DAL reports.
            logger.Info("Business Logic engine: RemoveBandFromFavoriteList function called.");
            CommonServiceResponse<bool> returnValue = new CommonServiceResponse<bool>();

            try
            {
                string ValidationResult = ValidateRemoveBandFromFavoriteList(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }
                // Reached only after validation passes, so the logged ModuleId is never zero; it
                // records which id is sent for removal.
                logger.Info(_Request.ModuleId);
                // The request object is forwarded unchanged, so the DAL sees the same ModuleId
                // that was just logged.
                returnValue = _BandDAL.RemoveBandFromFavoriteList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in removing band from favorite list." };
            }

            return returnValue;
        }
        #endregion

        #region Add Band
        /// <summary>
        /// Paged list for the given UserId; as with the favorite list, only a non-null request and
        /// a non-zero PageIndex are required.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<BandDetailViewModel>>> GetUserBandList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetUserBandList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<BandDetailViewModel>>> returnValue = new CommonServiceResponse<CommonPagingResultContainer<List<BandDetailViewModel>>>();

            try
            {
                string ValidationResult = ValidateGetUserBandList(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                // Results are BandDetailViewModel items, the fuller model, while the favorite and
                // thumbnail lists return BandBasicDetailViewModel.
                returnValue = _BandDAL.GetUserBandList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in getting band list." };
            }

            return returnValue;
        }

        /// <summary>
        /// Creates a band after checking CategoryId and BandTitle; BandId is not checked here,
        /// unlike UpdateBandDetail, and the long returned by the DAL is passed back as is.
        /// </summary>
        public CommonServiceResponse<long> AddBandDetail(BandDetailViewModel _Request, long UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: AddBandDetail function called.");
            CommonServiceResponse<long> returnValue = new CommonServiceResponse<long>();

            try
            {
                // Order of checks: request, CategoryId, then BandTitle, so a request missing both
                // category and title reports only the category message.
                string ValidationResult = ValidateAddBandDetail(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                // IPAddress is forwarded without validation and only the DAL uses it.
                returnValue = _BandDAL.AddBandDetail(_Request, UserId, IPAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in adding band." };
            }

            return returnValue;
        }

        /// <summary>
        /// Updates the band detail.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <param name="UserId">The user id.</param>
        /// <returns></returns>
        public CommonServiceResponse<bool> UpdateBandDetail(BandDetailViewModel _Request, long UserId)
        {
            // Updates an existing band; its validator adds a non-zero BandId check before the same
            // category and title checks used when adding.
            logger.Info("Business Logic engine: UpdateBandDetail function called.");
            CommonServiceResponse<bool> returnValue = new CommonServiceResponse<bool>();

            try
            {
                // For example, BandId 0 with a valid category and title fails with "BandId can not
                // be blank." before the category is looked at.
                string ValidationResult = ValidateUpdateBandDetail(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                returnValue = _BandDAL.UpdateBandDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in updating band." };
            }

            return returnValue;
        }

        /// <summary>
        /// Deletes by ModuleId; the validator rejects a null request or a ModuleId that converts to
        /// 0, and the DAL's boolean decides the outcome.
        /// </summary>
        public CommonServiceResponse<bool> DeleteBandDetail(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: DeleteBandDetail function called.");
            CommonServiceResponse<bool> returnValue = new CommonServiceResponse<bool>();

            try
            {
                string ValidationResult = ValidateDeleteBandDetail(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                returnValue = _BandDAL.DeleteBandDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in deleting band." };
            }

            return returnValue;
        }

        /// <summary>
        /// Only ModuleId is validated; any other field of MakePublishUnPublishRequest, such as the
        /// desired publish state, reaches the DAL unchecked.
        /// </summary>
        public CommonServiceResponse<bool> MakeBandPublishUnPublish(MakePublishUnPublishRequest _Request, long UserId)
        {
            logger.Info("Business Logic engine: MakeBandPublishUnPublish function called.");
            CommonServiceResponse<bool> returnValue = new CommonServiceResponse<bool>();

            try
            {
                string ValidationResult = ValidateMakeBandPublishUnPublish(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                returnValue = _BandDAL.MakeBandPublishUnPublish(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in updating the band publish detail." };
            }

            return returnValue;
        }

        /// <summary>
        /// Paged image list for one band, identified by Filter.ModuleId inside the paging request;
        /// the validator needs a non-zero PageIndex, a non-null Filter and a non-zero ModuleId.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<MediaViewModel>>> GetUserBandImagesList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetUserBandImagesList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<MediaViewModel>>> returnValue = new CommonServiceResponse<CommonPagingResultContainer<List<MediaViewModel>>>();

            try
            {
                // A request with PageIndex 0 and a null Filter reports the page-index message,
                // because that check runs first.
                string ValidationResult = ValidateGetUserBandImagesList(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                returnValue = _BandDAL.GetUserBandImagesList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in getting band images list." };
            }

            return returnValue;
        }

        /// <summary>
        /// Paged member list using the same checks as GetUserBandList (request present, PageIndex
        /// non-zero); the string Filter is not validated.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<BandDetailViewModel>>> GetUserBandMemberList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetUserBandMemberList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<BandDetailViewModel>>> returnValue = new CommonServiceResponse<CommonPagingResultContainer<List<BandDetailViewModel>>>();

            try
            {
                string ValidationResult = ValidateGetUserBandMemberList(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                returnValue = _BandDAL.GetUserBandMemberList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                // Shares its ErrorText with GetUserBandList and others, so only the logged
                // exception identifies which call failed.
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in getting band list." };
            }

            return returnValue;
        }

        /// <summary>
        /// Removes from band member list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <param name="UserId">The user id.</param>
        /// <returns></returns>
        public CommonServiceResponse<bool> RemoveFromBandMemberList(ModuleIdRequestModel _Request, long UserId)
        {
            // Requires a non-zero ModuleId; UserId is forwarded so the DAL can resolve the
            // membership being removed.
            logger.Info("Business Logic engine: RemoveFromBandMemberList function called.");
            CommonServiceResponse<bool> returnValue = new CommonServiceResponse<bool>();

            try
            {
                string ValidationResult = ValidateRemoveFromBandMemberList(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                returnValue = _BandDAL.RemoveFromBandMemberList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in removing from band member." };
            }

            return returnValue;
        }
        #endregion

        #region Shared Methods
        /// <summary>
        /// Gets the band thumbnail view list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <param name="UserId">The user id.</param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>> GetBandThumbnailViewList(CommonPagingFilterRequest<BandFilterRequest> _Request, long UserId)
        {
            // Paged thumbnail list that requires a non-null BandFilterRequest but, unlike the
            // search variant, accepts an empty SearchString.
            logger.Info("Business Logic engine: GetBandThumbnailViewList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>> returnValue = new CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>>();

            try
            {
                string ValidationResult = ValidateGetBandThumbnailViewList(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                // The filter contents beyond null-ness are interpreted only by the DAL.
                returnValue = _BandDAL.GetBandThumbnailViewList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in getting band list." };
            }

            return returnValue;
        }

        /// <summary>
        /// Searches the band thumbnail view list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <param name="UserId">The user id.</param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>> SearchBandThumbnailViewList(CommonPagingFilterRequest<BandFilterRequest> _Request, long UserId)
        {
            // Requires a non-empty Filter.SearchString; whitespace-only text passes, because
            // string.IsNullOrEmpty does not trim.
            logger.Info("Business Logic engine: SearchBandThumbnailViewList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>> returnValue = new CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>>();

            try
            {
                string ValidationResult = ValidateSearchBandThumbnailViewList(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                // UserId travels alongside the filter, so results may vary by caller depending on
                // the DAL.
                returnValue = _BandDAL.SearchBandThumbnailViewList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in seraching band list." };
            }

            return returnValue;
        }

        /// <summary>
        /// Single-band lookup keyed by ModuleId; a zero or null-converted ModuleId is rejected
        /// before the DAL is queried.
        /// </summary>
        public CommonServiceResponse<BandDetailViewModel> GetBandDetail(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetBandDetail function called.");
            CommonServiceResponse<BandDetailViewModel> returnValue = new CommonServiceResponse<BandDetailViewModel>();

            try
            {
                string ValidationResult = ValidateGetBandDetail(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                returnValue = _BandDAL.GetBandDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in getting band detail." };
            }

            return returnValue;
        }

        /// <summary>
        /// Public image list for a band; its validator compares Filter.ModuleId to 0 directly
        /// instead of going through Convert.ToInt64 as the other ModuleId checks do.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<MediaViewModel>>> GetBandImagesList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetBandImagesList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<MediaViewModel>>> returnValue = new CommonServiceResponse<CommonPagingResultContainer<List<MediaViewModel>>>();

            try
            {
                string ValidationResult = ValidateGetBandImagesList(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                returnValue = _BandDAL.GetBandImagesList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in getting band images." };
            }

            return returnValue;
        }

        /// <summary>
        /// Same validation as GetBandDetail (non-null request, ModuleId not 0); the DAL decides
        /// which detail is returned.
        /// </summary>
        public CommonServiceResponse<BandDetailViewModel> GetLastVisitBandDetail(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetLastVisitBandDetail function called.");
            CommonServiceResponse<BandDetailViewModel> returnValue = new CommonServiceResponse<BandDetailViewModel>();

            try
            {
                string ValidationResult = ValidateGetLastVisitBandDetail(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                returnValue = _BandDAL.GetLastVisitBandDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in getting band detail." };
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the user band list_ redeem beat.
        /// </summary>
        /// <param name="_Request">The request.</param>
        /// <param name="UserId">The user Id.</param>
        /// <returns>Get the user band list_ redeem beat</returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>> GetUserBandList_RedeemBeat(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            // Chooses whose bands are listed from the request's Filter string. A non-empty Filter
            // is parsed as an Int64 and used in place of the caller's UserId. A null or empty
            // Filter falls back to UserId.
            logger.Info("Business Logic engine: GetUserBandList_RedeemBeat function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>> returnValue = new CommonServiceResponse<CommonPagingResultContainer<List<BandBasicDetailViewModel>>>();

            try
            {
                // The validator checks only the request and PageIndex; the Filter string is not
                // checked there, so its parsing below is the only check on it.
                string ValidationResult = ValidateGetUserBandList_RedeemBeat(_Request);
                if (ValidationResult != string.Empty)
                {
                    returnValue.Result = (int)ServiceResponse.Failure;
                    returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.LogicalError, ErrorText = ValidationResult };
                    return returnValue;
                }

                // Both this null test and the IsNullOrEmpty test below lead to the same UserId
                // fallback when the Filter holds no text.
                if (_Request.Filter != null)
                {
                    if (!string.IsNullOrEmpty(_Request.Filter))
                    {
                        // For example, Filter "42" sends 42 to the DAL instead of UserId. A
                        // non-numeric Filter such as "abc" makes Convert.ToInt64 throw
                        // FormatException, which the catch block turns into SystemGeneralError
                        // with "Error in getting band list.".
                        returnValue = _BandDAL.GetUserBandList_RedeemBeat(_Request, Convert.ToInt64(_Request.Filter));
                    }
                    else
                    {
                        // Filter is the empty string, so the caller's own UserId is used.
                        returnValue = _BandDAL.GetUserBandList_RedeemBeat(_Request, UserId);
                    }
                }
                else
                {
                    // Filter is null, so the caller's own UserId is used.
                    returnValue = _BandDAL.GetUserBandList_RedeemBeat(_Request, UserId);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                returnValue.Result = (int)ServiceResponse.Failure;
                returnValue.Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Error in getting band list." };
            }

            return returnValue;
        }

        #endregion

        #region Browse Band
        /// <summary>
        /// Validates the get band all sub category of category list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateGetBandAllSubCategoryOfCategoryList(FilterSubCategoryList _Request)
        {
            // Every validator in this class checks in a fixed order and returns at the first
            // failure, so callers only ever see one message even if several fields are wrong.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Any value converting to 0 is treated as blank, which includes null if CategoryId is
            // a nullable or object type, since Convert.ToInt32 of null yields 0. If the value lies
            // outside the Int32 range, Convert.ToInt32 throws instead, and the caller's catch
            // handles it.
            if (Convert.ToInt32(_Request.CategoryId) == 0)
            {
                return "CategoryId can not be blank.";
            }

            // An empty string is the success signal the public methods test for; returning
            // anything else, even whitespace, counts as a rejection.
            return string.Empty;
        }

        /// <summary>
        /// Validates the search band sub category list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateSearchBandSubCategoryList(FilterSubCategoryList _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Same CategoryId rule as the non-search variant; a negative id passes because only 0
            // is rejected.
            if (Convert.ToInt32(_Request.CategoryId) == 0)
            {
                return "CategoryId can not be blank.";
            }

            // Null and "" are rejected, but "   " passes because IsNullOrEmpty does not trim.
            if (string.IsNullOrEmpty(_Request.SearchData))
            {
                return "Search data can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the get user favorite band list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateGetUserFavoriteBandList(CommonPagingFilterRequest<string> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Only the exact value 0 is treated as blank, so 1, 2 or -1 all pass; the Filter
            // string is not examined.
            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the get user band list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateGetUserBandList(CommonPagingFilterRequest<string> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Identical rule to the favorite-list validator: request present and PageIndex not 0.
            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the add band detail.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateAddBandDetail(BandDetailViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // CategoryId is checked before BandTitle, which sets which message a caller sees when
            // both are missing.
            if (Convert.ToInt32(_Request.CategoryId) == 0)
            {
                return "Category can not be blank.";
            }

            // Empty or null titles fail; a title of spaces passes.
            if (string.IsNullOrEmpty(_Request.BandTitle))
            {
                return "Title can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the update band detail.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateUpdateBandDetail(BandDetailViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // BandId goes through Convert.ToInt32 here, so it must fit in an Int32; ModuleId
            // checks elsewhere use Convert.ToInt64.
            if (Convert.ToInt32(_Request.BandId) == 0)
            {
                return "BandId can not be blank.";
            }

            if (Convert.ToInt32(_Request.CategoryId) == 0)
            {
                return "Category can not be blank.";
            }

            if (string.IsNullOrEmpty(_Request.BandTitle))
            {
                return "Title can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the delete band detail.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateDeleteBandDetail(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Convert.ToInt64 treats null as 0, so a missing ModuleId, if the type is nullable, is
            // rejected with the same message as an explicit 0.
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the make band publish un publish.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateMakeBandPublishUnPublish(MakePublishUnPublishRequest _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Only the band id is enforced; the request's other fields are left to the DAL.
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the get user band images list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateGetUserBandImagesList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            // Runs after the PageIndex check, so a request failing both reports the page-index
            // message; it reuses the generic "not initialized" text for a missing Filter.
            if (_Request.Filter == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Reached only when Filter is non-null, so reading Filter.ModuleId cannot hit a null
            // Filter here.
            if (Convert.ToInt64(_Request.Filter.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }


        /// <summary>
        /// Validates the add band to favorite list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateAddBandToFavoriteList(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Same ModuleId rule as delete and publish: non-null request and a value not
            // converting to 0.
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the remove band from favorite list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateRemoveBandFromFavoriteList(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Identical to the add-to-favorites check, so any id accepted for adding is also
            // accepted for removing.
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }
        /// <summary>
        /// Member-list validation: request present and PageIndex not 0; the string Filter is not
        /// checked.
        /// </summary>
        private string ValidateGetUserBandMemberList(CommonPagingFilterRequest<string> _Request)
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
        /// Validates the remove from band member list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateRemoveFromBandMemberList(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // A ModuleId of 0 never reaches the DAL's member removal.
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the get band thumbnail view list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateGetBandThumbnailViewList(CommonPagingFilterRequest<BandFilterRequest> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // PageIndex is checked before Filter, so a request failing both reports the page-index
            // message.
            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            // The filter must exist but may be empty; the search variant below additionally
            // demands a SearchString.
            if (_Request.Filter == null)
            {
                return "Request parameter is not initialized properly.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the search band thumbnail view list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateSearchBandThumbnailViewList(CommonPagingFilterRequest<BandFilterRequest> _Request)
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
                return "Request parameter is not initialized properly.";
            }

            // Both search validators (thumbnail and favorites) reject a null or empty SearchString
            // with the same message.
            if (string.IsNullOrEmpty(_Request.Filter.SearchString))
            {
                return "Search text can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the get band detail.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateGetBandDetail(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Same ModuleId rule as the other single-band lookups.
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the get band images list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateGetBandImagesList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request)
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
                return "Request parameter is not initialized properly.";
            }

            // A direct comparison with 0, so Filter.ModuleId is read as it is, without passing
            // through Convert.ToInt64.
            if (_Request.Filter.ModuleId == 0)
            {
                return "Category can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the get last visit band detail.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateGetLastVisitBandDetail(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // Shares its rule with ValidateGetBandDetail: request present and ModuleId not 0.
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Validates the get user band list_ redeem beat.
        /// </summary>
        /// <param name="_Request">The request.</param>
        /// <returns>Validate the get user band list_ redeem beat.</returns>
        private string ValidateGetUserBandList_RedeemBeat(CommonPagingFilterRequest<string> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // The Filter string, which may carry a user id, is not checked here; it is parsed only
            // in GetUserBandList_RedeemBeat.
            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            return string.Empty;
        }
        /// <summary>
        /// Validates the search favorite band list.
        /// </summary>
        /// <param name="_Request">The _ request.</param>
        /// <returns></returns>
        private string ValidateSearchFavoriteBandList(CommonPagingFilterRequest<BandFilterRequest> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }

            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            // Needed before the SearchString check below, which would otherwise read a member of a
            // null Filter.
            if (_Request.Filter == null)
            {
                return "Request parameter is not initialized properly.";
            }

            // An empty search string is rejected here, so favorites searches always reach the DAL
            // with some search text.
            if (string.IsNullOrEmpty(_Request.Filter.SearchString))
            {
                return "Search text can not be blank.";
            }

            return string.Empty;
        }
        #endregion
    }
}
