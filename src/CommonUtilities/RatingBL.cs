/*
 * Validates module-rating requests and passes valid ones to RatingDAL: adding, changing and
 * deleting a single rating, and reading a paged list of ratings for one module. Every public
 * method follows the same order. It logs the call and runs its own private validator. If the
 * validator returns text, it stops with a Failure result and the Validation error code; otherwise
 * it returns the DAL's response unchanged. Exceptions from either step are logged and reported as
 * Failure with the Exception error code and a fixed message. The validators differ in the ids they
 * require: adding needs ModuleId and OwnerId, updating needs RatingId and ModuleId, deleting needs
 * only RatingId, and listing needs PageIndex and Filter.ModuleId.
 */
using PrivoRo.DataAccessLayer.CommonUtilities;
using PrivoRo.Models.Common;
using PrivoRo.Models.Rating;
using PrivoRo.Utilities;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoRo.BusinessLayer.CommonUtilities
{
    public class RatingBL
    {
        /// <summary>
        /// Set only in the constructor; each RatingBL instance owns its own RatingDAL.
        /// </summary>
        private RatingDAL _RatingDAL;

        public RatingBL()
        {
            _RatingDAL = new RatingDAL();
        }

        #region Methods

        #region Add,Update & Delete

        /// <summary>
        /// this function will be used to add new rating for any module.
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<RatingResultViewModel> AddModuleRating(RatingViewModel _Request, long UserId, string IPAddress)
        {
            // IPAddress is not checked here; it goes to the DAL together with the request and user
            // id.
            logger.Info("Business Logic engine: AddModuleRating1 function called.");


            CommonServiceResponse<RatingResultViewModel> _response = new CommonServiceResponse<RatingResultViewModel>();
            try
            {
                // Validation runs before any data access, so a rejected rating never reaches the
                // DAL.
                string opResult = ValidateAddModuleRating(_Request);
                if (opResult != string.Empty)
                {
                    _response.Result = (int)ServiceResult.Failure;
                    _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = opResult };
                    return _response;
                }

                // The DAL's response, including its RatingResultViewModel, replaces the local
                // object whole.
                _response = _RatingDAL.AddModuleRating(_Request, UserId, IPAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _response.Result = (int)ServiceResult.Failure;
                // Reached only when something threw. The fixed text is what the caller sees; the
                // exception itself goes only to the log.
                _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in adding the rating." };
            }

            return _response;
        }

        /// <summary>
        /// this function will be used to update rating for particular module.
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<RatingResultViewModel> UpdateModuleRating(RatingViewModel _Request, long UserId)
        {
            // Unlike adding, this path passes no IP address to the DAL.
            logger.Info("Business Logic engine: UpdateModuleRating1 function called.");


            CommonServiceResponse<RatingResultViewModel> _response = new CommonServiceResponse<RatingResultViewModel>();
            try
            {
                // The update validator also requires RatingId, which the add validator does not
                // look at.
                string opResult = ValidateUpdateModuleRating(_Request);
                if (opResult != string.Empty)
                {
                    _response.Result = (int)ServiceResult.Failure;
                    _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = opResult };
                    return _response;
                }

                // Whatever RatingResultViewModel the DAL builds is returned as is.
                _response = _RatingDAL.UpdateModuleRating(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _response.Result = (int)ServiceResult.Failure;
                _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in updating the rating." };
            }

            return _response;
        }

        /// <summary>
        /// this function will be used to delete any rating from any module.
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<bool> DeleteModuleRating(RatingViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: DeleteModuleRating function called.");


            CommonServiceResponse<bool> _response = new CommonServiceResponse<bool>();
            try
            {
                // Deletion is validated by RatingId alone; the module, rating value and owner
                // fields are not inspected.
                string opResult = ValidateDeleteModuleRating(_Request);
                if (opResult != string.Empty)
                {
                    _response.Result = (int)ServiceResult.Failure;
                    _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = opResult };
                    return _response;
                }

                // The boolean payload and result code come entirely from the DAL.
                _response = _RatingDAL.DeleteModuleRating(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _response.Result = (int)ServiceResult.Failure;
                _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in deleting the rating." };
            }

            return _response;
        }
        #endregion

        /// <summary>
        /// this function will be used to fetch all rating for any module.
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedRatingViewModel>>> GetModuleRatingList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetModuleRatingList function called.");


            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedRatingViewModel>>> _response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedRatingViewModel>>>();
            try
            {
                // The validator reads _Request.Filter without a null test. A request with no
                // filter therefore throws and ends in the catch below with the Exception error
                // code.
                string opResult = ValidateGetModuleRatingList(_Request);
                if (opResult != string.Empty)
                {
                    _response.Result = (int)ServiceResult.Failure;
                    _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = opResult };
                    return _response;
                }

                // Paging values pass through unchanged; the CommonPagingResultContainer is built
                // by the DAL.
                _response = _RatingDAL.GetModuleRatingList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _response.Result = (int)ServiceResult.Failure;
                _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting the rating list." };
            }

            return _response;
        }

        #endregion

        #region Validation methods

        /// <summary>
        /// this function is written to validate the input paramter of AddModuleRating function.
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateAddModuleRating(RatingViewModel _Request)
        {
            // Checks run in order and return at the first failure, so a request with several
            // problems reports only the first.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            // Zero is tested before the range check so that it gets the "blank" message rather
            // than the range message.
            if (_Request.Rating == 0)
            {
                return "Rating value can not be blank.";
            }
            // Enumerable.Range(1, 5) yields 1 through 5. For example, a rating of 6 or -1 fails
            // here with the range message, while 3 passes.
            if (!Enumerable.Range(1, 5).Contains(_Request.Rating))
            {
                return "Rating should be between 1 to 5.";
            }
            // The module value is never checked, so any module passes this validator.
            if (_Request.ModuleId == 0)
            {
                return "Module id can not be blank.";
            }
            // OwnerId is required only when adding; the update and delete validators do not check
            // it.
            if (_Request.OwnerId == 0)
            {
                return "Owner id can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// this function is written to validate the input paramter of UpdateModuleRating function.
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateUpdateModuleRating(RatingViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            // An update must name the rating it changes, so RatingId is checked before the rating
            // value.
            if (_Request.RatingId == 0)
            {
                return "RatingId value can not be blank.";
            }
            if (_Request.Rating == 0)
            {
                return "Rating value can not be blank.";
            }
            // Same 1 to 5 rule as adding, so updated values stay in the range that new ratings are
            // held to.
            if (!Enumerable.Range(1, 5).Contains(_Request.Rating))
            {
                return "Rating should be between 1 to 5.";
            }
            if (_Request.ModuleId == 0)
            {
                return "Module id can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// this function is written to validate the input paramter of DeleteModuleRating function.
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateDeleteModuleRating(RatingViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            // RatingId is the only field this validator inspects.
            if (_Request.RatingId == 0)
            {
                return "Rating value can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// this function is written to validate the input paramter of GetModuleRatingList function.
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateGetModuleRatingList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            // Only zero is rejected; any other PageIndex, including a negative one, goes to the
            // DAL as is.
            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }
            // Only the module id is required for the list; the module itself is not checked here.
            if (_Request.Filter.ModuleId == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }

        #endregion

        /// <summary>
        /// A single static NLog logger shared by all instances, named after this class by
        /// GetCurrentClassLogger.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
    }
}
