/*
 * Applies business rules to artist (band) profiles, band membership, following, message windows,
 * donation plans and donation subscriptions. Most public methods first pass the request to a
 * matching Validate method, and if that returns non-empty text they answer with a Failure result
 * carrying a Validation error instead of reaching the data layer. Requests that pass go to the
 * PatronageDAL instance made in the constructor, whose response is usually returned as is. Some
 * methods do more: follow/unfollow and band-member requests reload the artist profile after a
 * successful write, donation plans derive a monthly amount from the lute count, and a successful
 * donation subscription's booking code is turned into an encrypted payment address. Methods
 * wrapped in try/catch log an exception and return a Failure with an Exception error code, while
 * the others let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

using PrivoRo.DataAccessLayer.Common;
using PrivoRo.DataAccessLayer.Account;
using PrivoRo.DataAccessLayer.Patronage;
using PrivoRo.DataAccessLayer.Discuss;
using PrivoRo.Models.Account.Login;
using PrivoRo.Models.Common;
using PrivoRo.Models.Patronage;
using PrivoRo.Utilities;
using PrivoRo.Models.Discuss;
using PrivoRo.Models;
using PrivoRo.Models.Media;
using PrivoRo.Models.Paymentgateway;

namespace PrivoRo.BusinessLayer.Patronage
{
    public class PatronageBL
    {
        /// <summary>
        /// The one data-layer object for this instance, assigned in the constructor and used by
        /// every public operation other than the Validate methods.
        /// </summary>
        PatronageDAL _PatronageDAL;
        /// <summary>
        /// Static, so it is shared by all instances; methods use it for an Info entry when called
        /// and to record caught exceptions as errors.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #region Public Methods

        /// <summary>
        /// Constructor to PatronageBL class
        /// </summary>
        public PatronageBL()
        {
            // Each PatronageBL owns its own PatronageDAL; nothing else in the class assigns this
            // field afterwards.
            _PatronageDAL = new PatronageDAL();
        }

        /// <summary>
        /// Function to get list of user bands
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public CommonServiceResponse<List<ArtistProfileViewModel>> PatronageMyBandList(ModuleIdRequestModel _Request, long UserId)
        {
            // Passed straight through with no validation, logging or try/catch, so a null request
            // reaches the data layer and its exceptions reach the caller.
            return _PatronageDAL.PatronageMyBandList(_Request, UserId);
        }

        /// <summary>
        /// Function to publish artist profile
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<bool> PublishUnPublishPatronageBand (MakePublishUnPublishRequest _Request, long UserId)
        {
            logger.Info("Business Logic engine: PublishUnPublishPatronageBand function called.");
            // No try/catch wraps this method, so an exception thrown while validating or by the
            // data layer propagates to the caller.
            string ValidationText = ValidatePublishUnPublishPatronageBand(_Request);
            if (ValidationText != String.Empty)
            {
                // On a validation failure the data layer is never called; the caller gets Failure
                // with the Validation error code and the first failing message.
                return new CommonServiceResponse<bool>
                {
                    Result = (int)ServiceResult.Failure,
                    Error_value = new CommonCustomError
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationText
                    }
                };
            }
            /*Calling DAL function*/
            return _PatronageDAL.PublishUnPublishPatronageBand(_Request, UserId);
        }

        /// <summary>
        /// Function to Delete Patronage Profile from database
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public CommonServiceResponse<int> DeletePatronageBandProfile(MakePublishUnPublishRequest _Request, long UserId)
        {
            logger.Info("Business Logic engine: DeletePatronageBandProfile function called.");
            // Reuses the publish/unpublish validator, so a delete needs exactly the same input: a
            // non-null request with a non-zero ModuleId.
            string ValidationText = ValidatePublishUnPublishPatronageBand(_Request);
            if (ValidationText != String.Empty)
            {
                return new CommonServiceResponse<int>
                {
                    Result = (int)ServiceResult.Failure,
                    Error_value = new CommonCustomError
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationText
                    }
                };
            }
            /*Calling DAL function*/
            return _PatronageDAL.DeletePatronageBandProfile(_Request, UserId);
        }

        /// <summary>
        /// Function to create or update band profile
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public CommonServiceResponse<ArtistProfileViewModel> CreateUpdateArtistProfile(CreateArtistProfileViewModel _Request, long UserId)
        {
            // Forwarded without validation, logging or try/catch; the data layer's response,
            // including the returned profile, is passed back unchanged.
            return _PatronageDAL.CreateUpdateArtistProfile(_Request, UserId);
        }

        /// <summary>
        /// Function to get artists detail
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public CommonServiceResponse<ArtistProfileViewModel> GetArtistProfileDetail(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetArtistProfileDetail function called.");
            // SendBandMemberConnectRequest and SendResponseToMemberConnectRequest call this method
            // to reload the profile after a successful write, so those paths also produce this
            // Info entry.
            return _PatronageDAL.GetArtistProfileDetail(_Request, UserId);
        }

        /// <summary>
        /// Function to update profile setting
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<bool> ArtistProfileFeaturesSettings(ArtistProfileFeatureSettings _Request, long UserId)
        {
            logger.Info("Business Logic engine: ArtistProfileFeaturesSettings function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();
            try
            {
                // Validation runs inside the try, so an exception thrown while validating is
                // caught and reported the same way as one from the data layer.
                string ValidationText = ValidateArtistProfileFeaturesSettings(_Request);
                if (ValidationText != String.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationText
                    };
                    return _Response;
                }
                /*Calling DAL function*/
                _Response = _PatronageDAL.ArtistProfileFeaturesSettings(_Request, UserId);
                return _Response;
            }
            catch (Exception ex)
            {
                // The exception is logged and replaced with a Failure response carrying the
                // Exception error code, instead of being rethrown.
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in updating lesson publish detail."
                };
            }
            // Reached only after the catch block, because both the success path and the
            // validation-failure path return earlier.
            return _Response;
        }

        /// <summary>
        /// Function to follow or unfollow artist
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public CommonServiceResponse<ArtistProfileViewModel> ArtistFollowUnFollow(ArtistFollowUnFollowViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: ArtistFollowUnFollow function called.");
            CommonServiceResponse<ArtistProfileViewModel> _Response = new CommonServiceResponse<ArtistProfileViewModel>();
            try
            {
                // Only a non-null request with a non-zero ArtistProfileId passes; which of follow
                // or unfollow happens is left to the data layer.
                string ValidationText = ValidateArtistFollowUnFollow(_Request);
                if (ValidationText != String.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationText
                    };
                    return _Response;
                }
                /*Calling DAL function*/
                CommonServiceResponse<bool> _DALResponse = new CommonServiceResponse<bool>();
                // The data layer answers with a bool response, which this method turns into a
                // profile response for the caller.
                _DALResponse = _PatronageDAL.ArtistFollowUnFollow(_Request, UserId);
                // Only after a successful follow or unfollow (Result 1) is the profile reloaded,
                // so the caller gets the updated follow state. Otherwise the data layer's result
                // and error are returned.
                if (_DALResponse.Result == (int)ServiceResult.Success)
                {
                    ModuleIdRequestModel _ModuleRequest = new ModuleIdRequestModel();
                    // ArtistProfileId is copied into ModuleId, so the reload looks up the same
                    // profile that was just followed or unfollowed.
                    _ModuleRequest.ModuleId = _Request.ArtistProfileId;
                    // Calls the data layer directly rather than this class's
                    // GetArtistProfileDetail, so the reload writes no extra Info entry.
                    _Response = _PatronageDAL.GetArtistProfileDetail(_ModuleRequest, UserId);
                }
                else
                {
                    _Response.Result = _DALResponse.Result;
                    _Response.Error_value = _DALResponse.Error_value;
                }
                return _Response;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in updating lesson publish detail."
                };
            }
            // Reached only when an exception was caught; every other path has already returned.
            return _Response;
        }

        /// <summary>
        /// Function to create message window for artist
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<long> CreateMessageWindow(ArtistMessageWindowViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: CreateMessageWindow function called.");
            CommonServiceResponse<long> _Response = new CommonServiceResponse<long>();
            try
            {
                // Both ArtistProfileId and ArtistUserId must be non-zero; the profile id is
                // checked first, so a request missing both reports only that one.
                string ValidationText = ValidateCreateMessageWindow(_Request);
                if (ValidationText != String.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationText
                    };
                    return _Response;
                }
                /*Calling DAL function*/
                _Response = _PatronageDAL.CreateMessageWindow(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in creating message window."
                };
            }
            // Both the data layer's response and the response built in the catch block leave
            // through this single return.
            return _Response;
        }

        /// <summary>
        /// Function to get message window list
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> GetUserMessageWindowList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetUserMessageWindowList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>>();
            try
            {
                // Only the request's presence and a non-zero PageIndex are checked; page size and
                // filter content are left to the data layer.
                string ValidationText = ValidateGetUserMessageWindowList(_Request);
                if (ValidationText != String.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationText
                    };
                    return _Response;
                }
                /*Calling DAL function*/
                _Response = _PatronageDAL.GetUserMessageWindowList(_Request, UserId);
            }
            catch (Exception ex)
            {
                // A failure here is logged and reported with the Exception error code instead of
                // being rethrown.
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in getting list."
                };
            }
            return _Response;
        }

        /// <summary>
        /// Function to update Artist Profile media
        /// </summary>
        /// <param name="ArtistProfileId"></param>
        /// <param name="Type"></param>
        /// <param name="_UploadMediaResult"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<bool> ArtistProfileMediaUpdate(long ArtistProfileId, int Type, UploadMediaResult _UploadMediaResult, long UserId)
        {
            logger.Info("Business Logic engine: ArtistProfileBannerUpdate function called.");
            /*Calling DAL function*/
            return _PatronageDAL.ArtistProfileMediaUpdate(ArtistProfileId, Type, _UploadMediaResult, UserId);
        }

        /// <summary>
        /// Function to Create Edit Donation Detail
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<List<DonationPlanViewModel>> CreateEditDonationDetail(DonationPlanViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: CreateEditDonationDetail function called.");
            CommonServiceResponse<List<DonationPlanViewModel>> _Response = new CommonServiceResponse<List<DonationPlanViewModel>>();
            try
            {
                // Rejects a zero ArtistProfileId, an empty Title or Description, and a zero
                // MinMonthSupport or LutePerMonth, reporting the first failure only.
                string ValidationText = ValidateCreateEditDonationDetail(_Request);
                if (ValidationText != String.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationText
                    };
                    return _Response;
                }
                /*Calculate lute*/
                _Request.AmountPerMonth = Convert.ToSingle(Math.Round((Convert.ToDouble(_Request.LutePerMonth) / 10), 2));
                // AmountPerMonth has just been overwritten with LutePerMonth divided by 10 and
                // rounded to two decimals, for example 25 lute gives 2.5, so any amount sent by
                // the caller is ignored and the data layer stores the derived value.
                _Response = _PatronageDAL.CreateEditDonationDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                // Any failure, including one in the amount conversion, is logged and returned as
                // Failure with the Exception error code.
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in updating lesson publish detail."
                };
            }
            return _Response;
        }

        /// <summary>
        /// Function to delete donation plan detail
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<List<DonationPlanViewModel>> DeleteDonationPlanDetail(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: DeleteDonationPlanDetail function called.");
            CommonServiceResponse<List<DonationPlanViewModel>> _Response = new CommonServiceResponse<List<DonationPlanViewModel>>();
            try
            {
                // ModuleId must be non-zero; its validation message calls it the donation id.
                string ValidationText = ValidateDeleteDonationPlanDetail(_Request);
                if (ValidationText != String.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationText
                    };
                    return _Response;
                }
                /*Calling DAL function*/
                _Response = _PatronageDAL.DeleteDonationPlanDetail(_Request, UserId);
                // The data layer's response is returned unchanged; it carries a list of donation
                // plans rather than a single flag.
                return _Response;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in deleting donation detail."
                };
            }
            return _Response;
        }

        /// <summary>
        /// Function to get find artist list
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<ArtistProfileViewModel>>> GetFindArtistList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetFindArtistList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<ArtistProfileViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<ArtistProfileViewModel>>>();
            try
            {
                // Same paging rule as the other list methods: a non-null request with a non-zero
                // PageIndex, after which the request and UserId go unchanged to the data layer.
                string ValidationText = ValidateGetFindArtistList(_Request);
                if (ValidationText != String.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationText
                    };
                    return _Response;
                }
                /*Calling DAL function*/
                _Response = _PatronageDAL.GetFindArtistList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in getting the list."
                };
            }
            return _Response;
        }

        /// <summary>
        /// Function to get my band list
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<ArtistProfileViewModel>>> GetMyArtistList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetMyArtistList function called.");
            CommonServiceResponse<CommonPagingResultContainer<List<ArtistProfileViewModel>>> _Response = new CommonServiceResponse<CommonPagingResultContainer<List<ArtistProfileViewModel>>>();
            try
            {
                // Uses its own validator, but its rules match ValidateGetFindArtistList: non-null
                // request and non-zero PageIndex.
                string ValidationText = ValidateGetMyArtistList(_Request);
                if (ValidationText != String.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError
                    {
                        ErrorCode = (int)ServiceResult.Validation,
                        ErrorText = ValidationText
                    };
                    return _Response;
                }
                /*Calling DAL function*/
                _Response = _PatronageDAL.GetMyArtistList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError
                {
                    ErrorCode = (int)ServiceResult.Exception,
                    ErrorText = "Error in getting the list."
                };
            }
            return _Response;
        }

        /// <summary>
        /// Function to get artist patron list
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<PatronViewModel>>> GetPatronList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetPatronList function called.");
            // No validation or try/catch, so a null request or a zero page index reaches the data
            // layer, and its exceptions reach the caller.
            return _PatronageDAL.GetPatronList(_Request, UserId);
        }

        /// <summary>
        /// Function to get recent artist list
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<ArtistProfileViewModel>>> GetRecentArtistList(CommonPagingFilterRequest<long> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetRecentArtistList function called.");
            // The paging filter here is a plain long rather than a ModuleIdRequestModel; it is
            // forwarded without checks.
            return _PatronageDAL.GetRecentArtistList(_Request, UserId);
        }

        /// <summary>
        /// Function to insert book artist donation detail
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<string> AddDonationSubscription(BookArtistDonationViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: AddDonationSubscription function called.");
            CommonServiceResponse<string> _Response = new CommonServiceResponse<string>();
            if (_Request != null)
                _Request.Module = CMModules.ArtistLuteSponsored;
            // No try/catch wraps this method, so exceptions from the data layer or from the
            // encryption step reach the caller.
            string ValidationText = ValidateAddDonationSubscription(_Request);
            if (ValidationText != String.Empty)
            {
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError
                {
                    ErrorCode = (int)ServiceResult.Validation,
                    ErrorText = ValidationText
                };
                return _Response;
            }
            /*Calling DAL function*/
            _Response = _PatronageDAL.AddDonationSubscription(_Request, UserId);
            // Only a successful booking gets a payment address; otherwise the data layer's
            // Result_value and error are returned untouched.
            if (_Response.Result == (int)ServiceResult.Success)
            {
                /* The format shared with the payment site is <booking code>_<userid> */
                _Response.Result_value = "https://payment.portal.example/PaymentGateway/Index/"
                    + GenerateCryptograhy.Encrypt(_Response.Result_value + "_" + UserId.ToString());
                // The logged value is the whole address built above, not just the encrypted
                // segment.
                logger.Info("Encrypted AddDonationSubscription booking code: " + _Response.Result_value);
            }
            return _Response;
        }

        /// <summary>
        /// Function to send connect request to artist to join band.
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<ArtistProfileViewModel> SendBandMemberConnectRequest(ArtistBandMemberViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: SendBandMemberConnectRequest function called.");
            CommonServiceResponse<ArtistProfileViewModel> _Response = new CommonServiceResponse<ArtistProfileViewModel>();
            // Requires a non-zero ArtistId, non-empty Skills and Description, and a non-zero
            // BandMemberSince before anything is saved.
            string ValidationText = ValidateSendBandMemberConnectRequest(_Request);
            if (ValidationText != String.Empty)
            {
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError
                {
                    ErrorCode = (int)ServiceResult.Validation,
                    ErrorText = ValidationText
                };
                return _Response;
            }
            CommonServiceResponse<bool> _DALResponse = new CommonServiceResponse<bool>();
            // The bool result only signals whether the request was saved; the profile returned to
            // the caller comes from the reload below.
            _DALResponse = _PatronageDAL.SendBandMemberConnectRequest(_Request, UserId);
            if (_DALResponse.Result == (int)ServiceResult.Success)
            {
                ModuleIdRequestModel _ModuleRequest = new ModuleIdRequestModel();
                _ModuleRequest.ModuleId = _Request.ArtistId;
                // Goes through this class's GetArtistProfileDetail with ArtistId as the profile
                // id, so the caller receives the profile as it stands after the save.
                _Response = GetArtistProfileDetail(_ModuleRequest, UserId);
            }
            else
            {
                // Any unsuccessful data-layer result is replaced with SystemGeneralError and a
                // generic message, so the data layer's own error is not passed on, unlike in
                // ArtistFollowUnFollow.
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError
                {
                    ErrorCode = (int)ErrorCode.SystemGeneralError,
                    ErrorText = "Error in saving details."
                };
            }
            return _Response;
        }

        /// <summary>
        /// Function to send response to band member connect request
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<ArtistProfileViewModel> SendResponseToMemberConnectRequest(ArtistBandMemberViewModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: SendResponseToMemberConnectRequest function called.");
            CommonServiceResponse<ArtistProfileViewModel> _Response = new CommonServiceResponse<ArtistProfileViewModel>();
            // Only a non-null request and a non-zero ArtistId are required here, fewer fields than
            // for sending the connect request.
            string ValidationText = ValidateSendResponseToMemberConnectRequest(_Request);
            if (ValidationText != String.Empty)
            {
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError
                {
                    ErrorCode = (int)ServiceResult.Validation,
                    ErrorText = ValidationText
                };
                return _Response;
            }
            CommonServiceResponse<bool> _DALResponse = new CommonServiceResponse<bool>();
            _DALResponse = _PatronageDAL.SendResponseToMemberConnectRequest(_Request, UserId);
            if (_DALResponse.Result == (int)ServiceResult.Success)
            {
                ModuleIdRequestModel _ModuleRequest = new ModuleIdRequestModel();
                _ModuleRequest.ModuleId = _Request.ArtistId;
                // The reload again uses ArtistId as the profile id, so the returned profile
                // includes the response just saved.
                _Response = GetArtistProfileDetail(_ModuleRequest, UserId);
            }
            else
            {
                // As in SendBandMemberConnectRequest, a failed save always yields the generic
                // SystemGeneralError response, whatever the data layer reported.
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError
                {
                    ErrorCode = (int)ErrorCode.SystemGeneralError,
                    ErrorText = "Error in saving details."
                };
            }
            return _Response;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Function to validate SendResponseToMemberConnectRequest request
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public string ValidateSendResponseToMemberConnectRequest(ArtistBandMemberViewModel _Request)
        {
            // Each validator runs its checks in order and returns the first failing message;
            // String.Empty means the request is valid, which callers test with a != comparison.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.ArtistId == 0)
            {
                return "Artist id can not be blank.";
            }
            return String.Empty;
        }

        /// <summary>
        /// Function to validate SendBandMemberConnectRequest request
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public string ValidateSendBandMemberConnectRequest(ArtistBandMemberViewModel _Request)
        {
            // IsNullOrEmpty rejects only null or empty text, so Skills or Description made only of
            // spaces passes; BandMemberSince is numeric and zero counts as not given.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.ArtistId == 0)
            {
                return "Artist id can not be blank.";
            }
            else if (String.IsNullOrEmpty(_Request.Skills))
            {
                return "Skills can not be blank.";
            }
            else if (String.IsNullOrEmpty(_Request.Description))
            {
                return "Description can not be blank.";
            }
            else if (_Request.BandMemberSince == 0)
            {
                return "Association with Band date can not be blank.";
            }
            return String.Empty;
        }

        /// <summary>
        /// Function to validate Publish UnPublish PatronageBand
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public string ValidatePublishUnPublishPatronageBand(MakePublishUnPublishRequest _Request)
        {
            // ModuleId is compared through Convert.ToInt64, and only a value converting to zero is
            // rejected, so a negative id passes.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }
            return String.Empty;
        }

        /// <summary>
        /// Function to validate AddDonationSubscription request
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public string ValidateAddDonationSubscription(BookArtistDonationViewModel _Request)
        {
            // StartDate and EndDate are numeric and are each only checked for being non-zero; no
            // comparison between them is made here.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.ModuleId == 0)
            {
                return "Module id can not be blank.";
            }
            else if (_Request.StartDate == 0)
            {
                return "Start date can not be blank.";
            }
            else if (_Request.EndDate == 0)
            {
                return "End date can not be blank.";
            }
            return String.Empty;
        }

        /// <summary>
        /// Function to validate Get Find Artist List
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateGetFindArtistList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request)
        {
            // A zero PageIndex is treated as blank; any other value, negative ones included,
            // passes to the data layer.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }
            return String.Empty;
        }

        /// <summary>
        /// Function to validate Get My Artist List
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateGetMyArtistList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request)
        {
            // Same rules as ValidateGetFindArtistList: a non-null request and a non-zero
            // PageIndex.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }
            return String.Empty;
        }

        /// <summary>
        /// Function to validate create update perforner profile request
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public string ValidateCreateUpdateArtistProfileRequest(CreateArtistProfileViewModel _Request)
        {
            // Rejects only a null request; no field of the profile is inspected.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            return String.Empty;
        }

        /// <summary>
        /// Function to validate artist profile feature settings request
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateArtistProfileFeaturesSettings(ArtistProfileFeatureSettings _Request)
        {
            // ArtistProfileId must convert to a non-zero long; the other settings fields are not
            // inspected.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (Convert.ToInt64(_Request.ArtistProfileId) == 0)
            {
                return "Artist id can not be blank.";
            }
            return String.Empty;
        }

        /// <summary>
        /// Function to validate Get User Message Window
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateGetUserMessageWindowList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request)
        {
            // Same paging rule as the artist list validators: a non-null request and a non-zero
            // PageIndex.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }
            return String.Empty;
        }

        /// <summary>
        /// Function to validate artist follow unfollow request
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateArtistFollowUnFollow(ArtistFollowUnFollowViewModel _Request)
        {
            // Only the profile id is checked, through Convert.ToInt64, so a negative id passes.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (Convert.ToInt64(_Request.ArtistProfileId) == 0)
            {
                return "Artist id can not be blank.";
            }
            return String.Empty;
        }

        /// <summary>
        /// Function to validate create message window request
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateCreateMessageWindow(ArtistMessageWindowViewModel _Request)
        {
            // ArtistProfileId is checked before ArtistUserId, and both go through Convert.ToInt64
            // before the zero test.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (Convert.ToInt64(_Request.ArtistProfileId) == 0)
            {
                return "Artist id can not be blank.";
            }
            else if (Convert.ToInt64(_Request.ArtistUserId) == 0)
            {
                return "Artist user id can not be blank.";
            }
            return String.Empty;
        }

        /// <summary>
        /// Function to validate delete donation plan request
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateDeleteDonationPlanDetail(ModuleIdRequestModel _Request)
        {
            // ModuleId goes through Convert.ToInt64, so any value converting to zero is treated as
            // missing.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "Donation id can not be blank.";
            }
            return String.Empty;
        }

        /// <summary>
        /// Function to validate create edit donation plan
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateCreateEditDonationDetail(DonationPlanViewModel _Request)
        {
            // MinMonthSupport and LutePerMonth pass through Convert.ToInt64 before the zero test;
            // if either holds a fractional value it is rounded to the nearest whole number first,
            // so 0.4 is rejected while 0.6 passes.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (Convert.ToInt64(_Request.ArtistProfileId) == 0)
            {
                return "Artist id can not be blank.";
            }
            else if (String.IsNullOrEmpty(_Request.Title))
            {
                return "Title can not be blank.";
            }
            else if (String.IsNullOrEmpty(_Request.Description))
            {
                return "Description can not be blank.";
            }
            else if (Convert.ToInt64(_Request.MinMonthSupport) == 0)
            {
                return "Minimum month support should be at least 1 month.";
            }
            else if (Convert.ToInt64(_Request.LutePerMonth) == 0)
            {
                return "Lute per month support should be at least 1.";
            }
            return String.Empty;
        }
        #endregion
    }
}
