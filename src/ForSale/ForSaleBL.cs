/*
 * Business rules for the for-sale equipment area: each public method logs its call, runs a
 * matching private validator on the request, and forwards the request and the caller's user id to
 * the data-access object made in the constructor only when that validator returns an empty string.
 * A non-empty validator result becomes a Failure response with the CustomErrorMessage code and the
 * validator's text, and the data layer is not called. Any exception thrown inside a method's try
 * block, whether by validation or by the data layer, is logged and becomes a Failure with the
 * RuntimeError code and a fixed, method-specific text. Some validators also fill missing filter
 * members with new empty objects before the data call, so validation must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrivoRo.DataAccessLayer.ForSale;
using PrivoRo.Models.Common;
using PrivoRo.Models.ForSale;
using PrivoRo.Utilities.Enum;
using NLog;

namespace PrivoRo.BusinessLayer.ForSale
{
    /// <summary>
    /// Requests and user ids arrive as arguments on each call; the only per-instance state is the
    /// data-access object.
    /// </summary>
    public class ForSaleBL
    {
        #region "Contructor"
        /// <summary>
        /// Static, so every instance shares it; GetCurrentClassLogger names it after this class, so
        /// entries from all methods below are grouped under that name.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Every public method delegates to this object, and on success its response object is
        /// returned to the caller unchanged.
        /// </summary>
        ForSaleDAL _ForSaleDAL;
        public ForSaleBL()
        {
            // Built eagerly, so constructing this business object also constructs its data-layer
            // object.
            _ForSaleDAL = new ForSaleDAL();
        }
        #endregion

        #region "Public Method"
        /// <summary>
        /// The only public method with no validation, logging or try/catch: the data layer's
        /// response is returned as is, and any exception it throws reaches the caller instead of
        /// becoming a Failure response.
        /// </summary>
        public CommonServiceResponse<List<ForSaleCategoryViewModel>> GetForSaleSubCategorySubCategoryList()
        {
            return _ForSaleDAL.GetForSaleCategorySubCategoryList();
        }
        /// <summary>
        /// Lists equipment for the given user after checking only that the request exists and
        /// PageIndex is not 0; unlike the buy-it lists, the filter object itself may be null here.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>> GetUserEquipmentList(CommonPagingFilterRequest<EquipmentFilterRequest> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetUserEquipmentList function called.");
            var _Response = new CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>>();
            try
            {
                string ValidationMessage = ValidateGetUserEquipmentList(_Request);
                // Validators report success with string.Empty; any other value, including null or
                // whitespace, is treated as a failure and becomes the error text.
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = WebServiceResponseType.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.CustomErrorMessage, ErrorText = ValidationMessage };
                    return _Response;
                }

                // Replaces the locally built response, so whatever Result, payload and error the
                // data layer sets are what the caller receives.
                _Response = _ForSaleDAL.GetUserEquipmentList(_Request, UserId);
            }
            catch (Exception err)
            {
                // Only the log keeps the exception details; the caller gets the fixed text below,
                // not the exception message.
                logger.Error(err);
                _Response.Result = WebServiceResponseType.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.RuntimeError, ErrorText = "Error in getting equipment list." };
            }
            return _Response;
        }
        /// <summary>
        /// ValidateAddEquipment reads fields without first testing the request for null, so a null
        /// request throws inside this try block and returns the 'Error in adding equipment.'
        /// runtime failure rather than a validation message; UserId and IPAddress are passed on
        /// unchecked.
        /// </summary>
        public CommonServiceResponse<long> AddEquipment(AddUpdateEquipmentViewModel _Request, long UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: AddEquipment function called.");
            var _Response = new CommonServiceResponse<long>();
            try
            {
                string ValidationMessage = ValidateAddEquipment(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = WebServiceResponseType.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.CustomErrorMessage, ErrorText = ValidationMessage };
                    return _Response;
                }
                _Response = _ForSaleDAL.AddEquipment(_Request, UserId, IPAddress);
            }
            catch (Exception err)
            {
                logger.Error(err);
                _Response.Result = WebServiceResponseType.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.RuntimeError, ErrorText = "Error in adding equipment." };
            }
            return _Response;
        }
        /// <summary>
        /// Takes no IP address, and its validator requires a non-zero EquipmentId before applying
        /// the same field checks as AddEquipment.
        /// </summary>
        public CommonServiceResponse<long> UpdateEquipment(AddUpdateEquipmentViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: UpdateEquipment function called.");
            var _Response = new CommonServiceResponse<long>();
            try
            {
                string ValidationMessage = ValidateUpdateEquipment(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = WebServiceResponseType.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.CustomErrorMessage, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ForSaleDAL.UpdateEquipment(_Request, UserId);
            }
            catch (Exception err)
            {
                logger.Error(err);
                _Response.Result = WebServiceResponseType.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.RuntimeError, ErrorText = "Error in updating equipment." };
            }
            return _Response;
        }
        /// <summary>
        /// Validation needs only a non-null request and a non-zero ModuleId; no other field of the
        /// request is checked before the data layer is called.
        /// </summary>
        public CommonServiceResponse<bool> MakeEquipmentPublishUnPublish(MakePublishUnPublishRequest _Request, long UserId)
        {
            logger.Info("Business Logic engine: MakeEquipmentPublishUnPublish function called.");
            var _Response = new CommonServiceResponse<bool>();
            try
            {
                string ValidationMessage = ValidateMakeEquipmentPublishUnPublish(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = WebServiceResponseType.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.CustomErrorMessage, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ForSaleDAL.MakeEquipmentPublishUnPublish(_Request, UserId);
            }
            catch (Exception err)
            {
                logger.Error(err);
                _Response.Result = WebServiceResponseType.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.RuntimeError, ErrorText = "Error in updating equipment publish detail." };
            }
            return _Response;
        }
        /// <summary>
        /// Stricter than GetUserEquipmentList: the validator also requires a filter with a non-zero
        /// CategoryId, and gives a missing UserLocation an empty GeoLocation before the data call.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>> GetBuyItEquipmentList(CommonPagingFilterRequest<EquipmentFilterRequest> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetBuyItEquipmentList function called.");
            var _Response = new CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>>();
            try
            {
                string ValidationMessage = ValidateGetBuyItEquipmentList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = WebServiceResponseType.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.CustomErrorMessage, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ForSaleDAL.GetBuyItEquipmentList(_Request, UserId);
            }
            catch (Exception err)
            {
                logger.Error(err);
                _Response.Result = WebServiceResponseType.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.RuntimeError, ErrorText = "Error in getting equipment list." };
            }
            return _Response;
        }
        /// <summary>
        /// Needs no CategoryId, but once validation passes the data layer always receives
        /// SubCategoryId, UserLocation, MaximumPrice and MinimumPrice as non-null objects, because
        /// the validator creates any that are missing.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>> GetBuyItEquipmentListFilter(CommonPagingFilterRequest<EquipmentFilterRequest> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetBuyItEquipmentListFilter function called.");
            var _Response = new CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>>();
            try
            {
                string ValidationMessage = ValidateGetBuyItEquipmentListFilter(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = WebServiceResponseType.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.CustomErrorMessage, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ForSaleDAL.GetBuyItEquipmentListFilter(_Request, UserId);
            }
            catch (Exception err)
            {
                logger.Error(err);
                _Response.Result = WebServiceResponseType.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.RuntimeError, ErrorText = "Error in getting equipment list." };
            }
            return _Response;
        }
        
        /// <summary>
        /// The request's ModuleId is the equipment id, as the validation message states, and the
        /// description comes back as the string payload.
        /// </summary>
        public CommonServiceResponse<string> GetEquipmentDescription(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetEquipmentDescription function called.");
            var _Response = new CommonServiceResponse<string>();
            try
            {
                string ValidationMessage = ValidateGetEquipmentDescription(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = WebServiceResponseType.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.CustomErrorMessage, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ForSaleDAL.GetEquipmentDescription(_Request, UserId);
            }
            catch (Exception err)
            {
                logger.Error(err);
                _Response.Result = WebServiceResponseType.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.RuntimeError, ErrorText = "Error in getting equipment description." };
            }
            return _Response;
        }
        

        public CommonServiceResponse<EquipmentOtherDetialViewModel> GetEquipmentOtherDetail(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetEquipmentOtherDetail function called.");
            var _Response = new CommonServiceResponse<EquipmentOtherDetialViewModel>();
            try
            {
                // Reuses the description validator, so both detail calls accept exactly the same
                // requests: non-null with a non-zero ModuleId.
                string ValidationMessage = ValidateGetEquipmentDescription(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = WebServiceResponseType.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.CustomErrorMessage, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ForSaleDAL.GetEquipmentOtherDetail(_Request, UserId);
            }
            catch (Exception err)
            {
                logger.Error(err);
                _Response.Result = WebServiceResponseType.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.RuntimeError, ErrorText = "Error in getting equipment details." };
            }
            return _Response;
        }
        /// <summary>
        /// Paged list keyed by the filter's ModuleId, which the validator's message calls SellerId;
        /// UserId is forwarded separately as the caller's id.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>> GetAllEquipmentOfSeller(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetAllEquipmentOfSeller function called.");
            var _Response = new CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>>();
            try
            {
                string ValidationMessage = ValidateGetAllEquipmentOfSeller(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = WebServiceResponseType.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.CustomErrorMessage, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ForSaleDAL.GetAllEquipmentOfSeller(_Request, UserId);
            }
            catch (Exception err)
            {
                logger.Error(err);
                _Response.Result = WebServiceResponseType.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.RuntimeError, ErrorText = "Error in getting equipment list." };
            }
            return _Response;
        }
        /// <summary>
        /// Its own validator runs the same two checks as ValidateGetEquipmentDescription: a
        /// non-null request and a non-zero ModuleId.
        /// </summary>
        public CommonServiceResponse<EquipmentViewModel> GetLastVisitEquipmentDetail(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetLastVisitEquipmentDetail function called.");
            var _Response = new CommonServiceResponse<EquipmentViewModel>();
            try
            {
                string ValidationMessage = ValidateGetLastVisitEquipmentDetail(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = WebServiceResponseType.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.CustomErrorMessage, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ForSaleDAL.GetLastVisitEquipmentDetail(_Request, UserId);
            }
            catch (Exception err)
            {
                logger.Error(err);
                _Response.Result = WebServiceResponseType.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.RuntimeError, ErrorText = "Error in getting equipment detail." };
            }
            return _Response;
        }
        /// <summary>
        /// Both favourite-list validators read ModuleId without a null test on the request, so a
        /// null request throws inside the try block and yields the runtime-error response;
        /// IPAddress is forwarded without checks.
        /// </summary>
        public CommonServiceResponse<long> AddEquipmentToFavouriteList(ModuleIdRequestModel _Request, long UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: AddEquipmentToFavouriteList function called.");
            var _Response = new CommonServiceResponse<long>();
            try
            {
                string ValidationMessage = ValidateAddEquipmentToFavouriteList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = WebServiceResponseType.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.CustomErrorMessage, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ForSaleDAL.AddEquipmentToFavouriteList(_Request, UserId, IPAddress);
            }
            catch (Exception err)
            {
                logger.Error(err);
                _Response.Result = WebServiceResponseType.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.RuntimeError, ErrorText = "Error in adding equipment to favorite list." };
            }
            return _Response;
        }
        /// <summary>
        /// Same validation as the add call, but takes no IP address and returns the data layer's
        /// bool payload.
        /// </summary>
        public CommonServiceResponse<bool> RemoveEquipmentFromFavouriteList(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: RemoveEquipmentFromFavouriteList function called.");
            var _Response = new CommonServiceResponse<bool>();
            try
            {
                string ValidationMessage = ValidateRemoveEquipmentFromFavouriteList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = WebServiceResponseType.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.CustomErrorMessage, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ForSaleDAL.RemoveEquipmentFromFavouriteList(_Request, UserId);
            }
            catch (Exception err)
            {
                logger.Error(err);
                _Response.Result = WebServiceResponseType.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.RuntimeError, ErrorText = "Error in deleting equipment from favorite list." };
            }
            return _Response;
        }
        /// <summary>
        /// The filter here is a plain string that is never validated; only the request and
        /// PageIndex are checked.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>> GetFavouriteEquipmentList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetFavouriteEquipmentList function called.");
            var _Response = new CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>>();
            try
            {
                string ValidationMessage = ValidateGetFavouriteEquipmentList(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = WebServiceResponseType.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.CustomErrorMessage, ErrorText = ValidationMessage };
                    return _Response;
                }

                _Response = _ForSaleDAL.GetFavouriteEquipmentList(_Request, UserId);
            }
            catch (Exception err)
            {
                logger.Error(err);
                _Response.Result = WebServiceResponseType.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.RuntimeError, ErrorText = "Error in getting the list." };
            }
            return _Response;
        }
        /// <summary>
        /// When the string filter is non-empty, its numeric value replaces the caller's UserId in
        /// the data call, so the filter chooses whose equipment is listed.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>> GetUserEquipmentList_RedeemBeat(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetUserEquipmentList_RedeemBeat function called.");
            var _Response = new CommonServiceResponse<CommonPagingResultContainer<List<EquipmentViewModel>>>();
            try
            {
                string ValidationMessage = ValidateGetUserEquipmentList_RedeemBeat(_Request);
                if (ValidationMessage != string.Empty)
                {
                    _Response.Result = WebServiceResponseType.Failure;
                    _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.CustomErrorMessage, ErrorText = ValidationMessage };
                    return _Response;
                }
                // A null filter and an empty filter both reach the same data call with UserId.
                if (_Request.Filter != null)
                {
                    if (!string.IsNullOrEmpty(_Request.Filter))
                    {
                        // Example: Filter "42" lists equipment for user 42 whatever UserId is;
                        // Filter "abc" makes Convert.ToInt64 throw a FormatException, and a value
                        // past the long range throws an OverflowException, both caught below as
                        // 'Error in getting equipment list.'
                        _Response = _ForSaleDAL.GetUserEquipmentList_RedeemBeat(_Request, Convert.ToInt64(_Request.Filter));
                    }
                    else
                    {
                        _Response = _ForSaleDAL.GetUserEquipmentList_RedeemBeat(_Request, UserId);
                    }
                }
                else
                {
                    _Response = _ForSaleDAL.GetUserEquipmentList_RedeemBeat(_Request, UserId);
                }
            }
            catch (Exception err)
            {
                logger.Error(err);
                _Response.Result = WebServiceResponseType.Failure;
                _Response.Error_value = new CommonCustomError { ErrorCode = WebserviceErrorCodeType.RuntimeError, ErrorText = "Error in getting equipment list." };
            }
            return _Response;
        }
        #endregion

        #region "Validation method"
        /// <summary>
        /// The null request is tested first so reading PageIndex cannot throw; only a PageIndex of
        /// exactly 0 is rejected, and any other value passes.
        /// </summary>
        private string ValidateGetUserEquipmentList(CommonPagingFilterRequest<EquipmentFilterRequest> _Request)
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
        /// Checks run in a fixed order and return the first failure's message, so a request missing
        /// both category and title reports only the category.
        /// </summary>
        private string ValidateAddEquipment(AddUpdateEquipmentViewModel _Request)
        {
            // Convert.ToInt32 turns a null value into 0, so an unset category fails this check
            // just as an explicit 0 does.
            if (Convert.ToInt32(_Request.CategoryId) == 0)
            {
                return "Category can not be blank.";
            }
            if (Convert.ToInt64(_Request.LocationId) == 0)
            {
                return "Location can not be blank.";
            }
            if (string.IsNullOrEmpty(_Request.Title))
            {
                return "Title can not be blank.";
            }
            // Zero passes; only values below zero fail. Example: 0 is accepted, -0.01 returns the
            // negative-price message.
            if (Convert.ToDecimal(_Request.EquipmentPrice) < 0)
            {
                return "Equipment price can not be negative.";
            }
            if (Convert.ToInt32(_Request.CurrencyId) == 0)
            {
                return "Currency can not be blank.";
            }
            return string.Empty;
        }
        /// <summary>
        /// Same field rules and order as ValidateAddEquipment, preceded by the EquipmentId check;
        /// the two methods are separate, so an edit to one list of checks does not reach the other.
        /// </summary>
        private string ValidateUpdateEquipment(AddUpdateEquipmentViewModel _Request)
        {
            if (Convert.ToInt64(_Request.EquipmentId) == 0)
            {
                return "EquipmentId can not be blank.";
            }
            if (Convert.ToInt32(_Request.CategoryId) == 0)
            {
                return "Category can not be blank.";
            }
            if (Convert.ToInt64(_Request.LocationId) == 0)
            {
                return "Location can not be blank.";
            }
            if (string.IsNullOrEmpty(_Request.Title))
            {
                return "Title can not be blank.";
            }
            if (Convert.ToDecimal(_Request.EquipmentPrice) < 0)
            {
                return "Equipment price can not be negative.";
            }
            if (Convert.ToInt32(_Request.CurrencyId) == 0)
            {
                return "Currency can not be blank.";
            }
            return string.Empty;
        }
        /// <summary>
        /// Besides validating, this can change the caller's request object by setting a missing
        /// UserLocation.
        /// </summary>
        private string ValidateGetBuyItEquipmentList(CommonPagingFilterRequest<EquipmentFilterRequest> _Request)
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
            if (_Request.Filter.CategoryId == 0)
            {
                return "CategoryId can not be blank.";
            }
            // Runs only after every rejecting check has passed, so a rejected request is left
            // unmodified.
            if (_Request.Filter.UserLocation == null)
            {
                _Request.Filter.UserLocation = new GeoLocation();
            }
            return string.Empty;
        }
        /// <summary>
        /// Rejects only a null request, a PageIndex of 0 or a null filter; every later check
        /// replaces a null member with an empty instance and never fails.
        /// </summary>
        private string ValidateGetBuyItEquipmentListFilter(CommonPagingFilterRequest<EquipmentFilterRequest> _Request)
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
            // After this method returns string.Empty, SubCategoryId, UserLocation, MaximumPrice
            // and MinimumPrice are all non-null.
            if (_Request.Filter.SubCategoryId == null)
            {
                _Request.Filter.SubCategoryId = new List<int>();
            }
            if (_Request.Filter.UserLocation == null)
            {
                _Request.Filter.UserLocation = new GeoLocation();
            }
            if (_Request.Filter.MaximumPrice == null)
            {
                _Request.Filter.MaximumPrice = new Money();
            }
            if (_Request.Filter.MinimumPrice == null)
            {
                _Request.Filter.MinimumPrice = new Money();
            }
            return string.Empty;
        }
        /// <summary>
        /// Used by both GetEquipmentDescription and GetEquipmentOtherDetail, so changing it changes
        /// what both calls accept.
        /// </summary>
        private string ValidateGetEquipmentDescription(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "EquipmentId can not be blank.";
            }
            return string.Empty;
        }
        
        
        /// <summary>
        /// The request, page index and filter are tested in that order, so each later test
        /// dereferences only what an earlier one has shown to be non-null.
        /// </summary>
        private string ValidateGetAllEquipmentOfSeller(CommonPagingFilterRequest<ModuleIdRequestModel> _Request)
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
            if (_Request.Filter.ModuleId == 0)
            {
                return "SellerId can not be blank.";
            }
            
            return string.Empty;
        }
        private string ValidateGetLastVisitEquipmentDetail(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            // Convert.ToInt64 turns a null ModuleId into 0, so an unset id fails here as well.
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "EquipmentId can not be blank.";
            }
            
            return string.Empty;
        }
        
        /// <summary>
        /// Only ModuleId is checked; there is no null test on the request before it is read.
        /// </summary>
        private string ValidateAddEquipmentToFavouriteList(ModuleIdRequestModel _Request)
        {
            if (_Request.ModuleId == 0)
            {
                return "EquipmentId can not be blank.";
            }
            return string.Empty;
        }
        /// <summary>
        /// Runs the same single ModuleId check as ValidateAddEquipmentToFavouriteList.
        /// </summary>
        private string ValidateRemoveEquipmentFromFavouriteList(ModuleIdRequestModel _Request)
        {
            if (_Request.ModuleId == 0)
            {
                return "EquipmentId can not be blank.";
            }
            return string.Empty;
        }
        /// <summary>
        /// The string filter is never inspected, so any value, including null, passes.
        /// </summary>
        private string ValidateGetFavouriteEquipmentList(CommonPagingFilterRequest<string> _Request)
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
        /// Does not parse the filter, so a non-numeric filter passes here and only fails later at
        /// Convert.ToInt64 in the caller, as a runtime error rather than a validation message.
        /// </summary>
        private string ValidateGetUserEquipmentList_RedeemBeat(CommonPagingFilterRequest<string> _Request)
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
        /// The request and its ModuleId are the only things checked before the publish update is
        /// sent to the data layer.
        /// </summary>
        private string ValidateMakeEquipmentPublishUnPublish(MakePublishUnPublishRequest _Request)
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
        #endregion
    }
}
