/*
 * Validates requests for SoundCloud tracks and YouTube videos attached to modules and passes valid
 * ones to SocialMediaDAL. It covers adding and updating lists of items, reading a paged list for
 * one module, and reading paged lists for redeeming a beat. Each public method logs the call and
 * runs a matching private validator. It then either stops with a Failure result and the Validation
 * error code, or returns the SocialMediaDAL response unchanged. Any exception, including one
 * raised by a null request or list, is logged and reported as Failure with the Exception error
 * code. The list validators walk the items and stop at the first bad one. The redeem-beat methods
 * first replace a missing Filter with an empty one, so their DAL calls always receive a filter.
 */
using PrivoRo.DataAccessLayer.CommonUtilities;
using PrivoRo.Models.Beats;
using PrivoRo.Models.Common;
using PrivoRo.Models.Media;
using PrivoRo.Utilities;
using NLog;
using System;
using System.Collections.Generic;

namespace PrivoRo.BusinessLayer.CommonUtilities
{
    public class SocialMediaBL
    {
        /// <summary>
        /// Created in the constructor and used by every public method; no method replaces it.
        /// </summary>
        private SocialMediaDAL _SocialMediaDAL;

        public SocialMediaBL()
        {
            _SocialMediaDAL = new SocialMediaDAL();
        }

        #region SoundCloud function

        /// <summary>
        /// this function will be used to add new sound cloud track list.
        /// May 26, 2021
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<bool> AddSounCloudTrackList(List<SoundCloudTrackViewModel> _Request, long UserId)
        {
            // The whole list is validated before anything is sent to the DAL, so one bad item
            // rejects the entire batch.
            logger.Info("Business Logic engine: AddSounCloudTrackList function called.");


            CommonServiceResponse<bool> _response = new CommonServiceResponse<bool>();
            try
            {
                // An empty list passes, because the validator's loop never runs and its result
                // stays empty; the empty list then goes to the DAL.
                string opResult = ValidateAddSounCloudTrackList(_Request);
                if (opResult != string.Empty)
                {
                    _response.Result = (int)ServiceResult.Failure;
                    _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = opResult };
                    return _response;
                }

                // The DAL receives the list exactly as submitted; no item is changed or removed
                // here.
                _response = _SocialMediaDAL.AddSounCloudTrackList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _response.Result = (int)ServiceResult.Failure;
                // This fixed text is what the caller sees; details of the exception go only to the
                // log.
                _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in adding sound cloud track list." };
            }

            return _response;
        }

        /// <summary>
        /// this function will be used to update existing sound cloud track list.
        /// May 26, 2021
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<bool> UpdateSoundCloudTrackList(List<UpdateSoundCloudTrackViewModel> _Request, long UserId, string IPAddress)
        {
            // Update also takes the caller's IP address, which is passed to the DAL without any
            // check.
            logger.Info("Business Logic engine: UpdateSoundCloudTrackList function called.");


            CommonServiceResponse<bool> _response = new CommonServiceResponse<bool>();
            try
            {
                // The update validator applies the same per-item rules and order as the add
                // validator, but to the update model.
                string opResult = ValidateUpdateSoundCloudTrackList(_Request);
                if (opResult != string.Empty)
                {
                    _response.Result = (int)ServiceResult.Failure;
                    _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = opResult };
                    return _response;
                }

                // On success the DAL's response object replaces the local one, so its result code
                // and payload are returned unchanged.
                _response = _SocialMediaDAL.UpdateSoundCloudTrackList(_Request, UserId, IPAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _response.Result = (int)ServiceResult.Failure;
                _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in updating sound cloud track list." };
            }

            return _response;
        }

        /// <summary>
        /// this function will be used to get sound cloud list for any module.
        /// May 26, 2021
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<SoundCloudTrackViewModel>>> GetModuleSoundCloudTrackList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: UpdateSoundCloudTrackList function called.");


            CommonServiceResponse<CommonPagingResultContainer<List<SoundCloudTrackViewModel>>> _response = new CommonServiceResponse<CommonPagingResultContainer<List<SoundCloudTrackViewModel>>>();
            try
            {
                // Unlike the list validators, this one tests the paging request and its Filter for
                // null itself, so those cases come back as validation messages rather than
                // exceptions.
                string opResult = ValidateGetModuleSoundCloudTrackList(_Request);
                if (opResult != string.Empty)
                {
                    _response.Result = (int)ServiceResult.Failure;
                    _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = opResult };
                    return _response;
                }

                // Page index and the filter pass through unchanged; the paged container is built
                // by the DAL.
                _response = _SocialMediaDAL.GetModuleSoundCloudTrackList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _response.Result = (int)ServiceResult.Failure;
                // All fetch methods in this class share this message, so only the log shows which
                // call failed and why.
                _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }

            return _response;
        }

        #endregion

        #region YouTube Video function

        /// <summary>
        /// this function will be used to add new YouTube video list.
        /// May 26, 2021
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<bool> AddYouTubeVideoList(List<YouTubeVideoViewModel> _Request, long UserId)
        {
            // Same flow as AddSounCloudTrackList; YouTubeVideoId is the required per-item id
            // instead of the track id.
            logger.Info("Business Logic engine: AddYouTubeVideoList function called.");


            CommonServiceResponse<bool> _response = new CommonServiceResponse<bool>();
            try
            {
                // An empty list passes validation here too and is sent to the DAL as is.
                string opResult = ValidateAddYouTubeVideoList(_Request);
                if (opResult != string.Empty)
                {
                    _response.Result = (int)ServiceResult.Failure;
                    _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = opResult };
                    return _response;
                }

                // The DAL gets the user id but no IP address on the add path.
                _response = _SocialMediaDAL.AddYouTubeVideoList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _response.Result = (int)ServiceResult.Failure;
                _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in adding youtube video list." };
            }

            return _response;
        }

        /// <summary>
        /// this function will be used to update existing YouTube video list.
        /// May 26, 2021
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<bool> UpdateYouTubeVideoList(List<UpdateYouTubeVideoViewModel> _Request, long UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: UpdateYouTubeVideoList function called.");


            CommonServiceResponse<bool> _response = new CommonServiceResponse<bool>();
            try
            {
                // One failing item rejects the whole update batch, so no partial list reaches the
                // DAL.
                string opResult = ValidateUpdateYouTubeVideoList(_Request);
                if (opResult != string.Empty)
                {
                    _response.Result = (int)ServiceResult.Failure;
                    _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = opResult };
                    return _response;
                }

                // The IP address is forwarded together with the validated list.
                _response = _SocialMediaDAL.UpdateYouTubeVideoList(_Request, UserId, IPAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _response.Result = (int)ServiceResult.Failure;
                _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in updating youtube video list." };
            }

            return _response;
        }

        /// <summary>
        /// this function will be used to get YouTube video list for any module.
        /// May 26, 2021
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<YouTubeVideoViewModel>>> GetModuleYouTubeVideoList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetModuleYouTubeVideoList function called.");


            CommonServiceResponse<CommonPagingResultContainer<List<YouTubeVideoViewModel>>> _response = new CommonServiceResponse<CommonPagingResultContainer<List<YouTubeVideoViewModel>>>();
            try
            {
                // Requires a page index, a filter, a parseable module and a non-zero ModuleId, in
                // that order.
                string opResult = ValidateGetModuleYouTubeVideoList(_Request);
                if (opResult != string.Empty)
                {
                    _response.Result = (int)ServiceResult.Failure;
                    _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = opResult };
                    return _response;
                }

                // Returns the DAL's paged YouTube list unchanged.
                _response = _SocialMediaDAL.GetModuleYouTubeVideoList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _response.Result = (int)ServiceResult.Failure;
                _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }

            return _response;
        }

        #endregion

        /// <summary>
        /// this function will be used to get All sound cloud track list. used to redeem beat from any video.
        /// Jun 03, 2021
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<SoundCloudTrackViewModel>>> GetAllSoundCloudTrackList_RedeemBeat(CommonPagingFilterRequest<PromoteSongVideoRequestViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetAllSoundCloudTrackList_RedeemBeat function called.");


            CommonServiceResponse<CommonPagingResultContainer<List<SoundCloudTrackViewModel>>> _response = new CommonServiceResponse<CommonPagingResultContainer<List<SoundCloudTrackViewModel>>>();
            try
            {
                // Filling in an empty filter changes the caller's request object. It happens
                // before validation, so the DAL never sees a null Filter. A null _Request throws
                // here, before the validator runs, and ends in the catch with the Exception error
                // code.
                if (_Request.Filter == null)
                {
                    _Request.Filter = new PromoteSongVideoRequestViewModel();
                }

                // Only PageIndex is checked; no filter field is required.
                string opResult = ValidateGetAllSoundCloudTrackList_RedeemBeat(_Request);
                if (opResult != string.Empty)
                {
                    _response.Result = (int)ServiceResult.Failure;
                    _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = opResult };
                    return _response;
                }

                // The defaulted filter, if one was created above, is what the DAL receives.
                _response = _SocialMediaDAL.GetAllSoundCloudTrackList_RedeemBeat(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _response.Result = (int)ServiceResult.Failure;
                _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }

            return _response;
        }

        /// <summary>
        /// this function will be used to get All YouTube video list. used to redeem beat from any video.
        /// Jun 04, 2021
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<CommonPagingResultContainer<List<YouTubeVideoViewModel>>> GetAllTubeVideoList_RedeemBeat(CommonPagingFilterRequest<PromoteSongVideoRequestViewModel> _Request, long UserId)
        {
            logger.Info("Business Logic engine: GetAllTubeVideoList_RedeemBeat function called.");


            CommonServiceResponse<CommonPagingResultContainer<List<YouTubeVideoViewModel>>> _response = new CommonServiceResponse<CommonPagingResultContainer<List<YouTubeVideoViewModel>>>();
            try
            {
                // Same filter default as the SoundCloud redeem-beat method, with the same effect
                // on the caller's object and on a null request.
                if (_Request.Filter == null)
                {
                    _Request.Filter = new PromoteSongVideoRequestViewModel();
                }

                // As with the SoundCloud version, only the page index can fail validation here.
                string opResult = ValidateGetAllTubeVideoList_RedeemBeat(_Request);
                if (opResult != string.Empty)
                {
                    _response.Result = (int)ServiceResult.Failure;
                    _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = opResult };
                    return _response;
                }

                // The DAL receives the request with a filter that is now guaranteed to be
                // non-null.
                _response = _SocialMediaDAL.GetAllTubeVideoList_RedeemBeat(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _response.Result = (int)ServiceResult.Failure;
                _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }

            return _response;
        }

        #region Validation methods

        /// <summary>
        /// this function is written to validate the input paramter of AddSounCloudTrackList function.
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateAddSounCloudTrackList(List<SoundCloudTrackViewModel> _Request)
        {
            // Stays empty unless an item fails, so an empty list yields the success value.
            string opResult = string.Empty;
            // A null list makes foreach throw NullReferenceException. Nothing here catches it, so
            // it reaches the public method's catch.
            foreach (SoundCloudTrackViewModel _item in _Request)
            {
                try
                {
                    // Parsing ignores case and its result is discarded; the call only tests
                    // whether Module's text parses as a CMModules value. If it does not,
                    // Enum.Parse throws ArgumentException.
                    Enum.Parse(typeof(CMModules), _item.Module.ToString(), true);
                }
                catch (ArgumentException)
                {
                    opResult = "Given module name is not supported.";
                    // break ends the scan at the first failing item; later items are not checked,
                    // and only this message is returned.
                    break;
                }
                // Per item the order is module, then ModuleId, then track id. For example, an item
                // with ModuleId 0 and an empty track id reports only the ModuleId message.
                if (_item.ModuleId == 0)
                {
                    opResult = "ModuleId can not be blank.";
                    break;
                }
                // IsNullOrEmpty rejects null and "" but not whitespace, so a track id made only of
                // spaces passes.
                if (string.IsNullOrEmpty(_item.SoundCloudTrackId))
                {
                    opResult = "Sondcloud track id can not be blank.";
                    break;
                }
            }

            return opResult;
        }

        /// <summary>
        /// this function is written to validate the input paramter of UpdateSoundCloudTrackList function.
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateUpdateSoundCloudTrackList(List<UpdateSoundCloudTrackViewModel> _Request)
        {
            string opResult = string.Empty;
            // Same walk as the add validator: one message at most, from the first failing item.
            foreach (UpdateSoundCloudTrackViewModel _item in _Request)
            {
                try
                {
                    // Same case-insensitive parse test on the update model's Module.
                    Enum.Parse(typeof(CMModules), _item.Module.ToString(), true);
                }
                catch (ArgumentException)
                {
                    opResult = "Given module name is not supported.";
                    break;
                }
                if (_item.ModuleId == 0)
                {
                    opResult = "ModuleId can not be blank.";
                    break;
                }
                // Checked last, so a module or ModuleId problem on the same item is reported
                // instead.
                if (string.IsNullOrEmpty(_item.SoundCloudTrackId))
                {
                    opResult = "Sondcloud track id can not be blank.";
                    break;
                }
            }

            return opResult;
        }

        /// <summary>
        /// this function is written to validate the input paramter of GetModuleSoundCloudTrackList function.
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateGetModuleSoundCloudTrackList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request)
        {
            // The null checks come first so that the later reads through Filter cannot throw.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            // Only zero is rejected; other PageIndex values go to the DAL as is.
            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }
            // Filter is required here because both the module and its id are read from it.
            if (_Request.Filter == null)
            {
                return "Request parameter is not initialized properly.";
            }
            try
            {
                // Same parse test as the list validators, but a failure returns at once instead of
                // breaking a loop.
                Enum.Parse(typeof(CMModules), _Request.Filter.Module.ToString(), true);
            }
            catch (ArgumentException)
            {
                return "Given module name is not supported.";
            }
            // Reached only after the module parsed, so this message means the module was
            // acceptable but had no id.
            if (_Request.Filter.ModuleId == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// this function is written to validate the input paramter of AddYouTubeVideoList function.
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateAddYouTubeVideoList(List<YouTubeVideoViewModel> _Request)
        {
            string opResult = string.Empty;
            // Same walk and stopping rule as the SoundCloud add validator; only the required id
            // field differs.
            foreach (YouTubeVideoViewModel _item in _Request)
            {
                try
                {
                    // Case-insensitive parse whose only purpose is to throw ArgumentException for
                    // module text that does not parse as CMModules.
                    Enum.Parse(typeof(CMModules), _item.Module.ToString(), true);
                }
                catch (ArgumentException)
                {
                    opResult = "Given module name is not supported.";
                    break;
                }
                if (_item.ModuleId == 0)
                {
                    opResult = "ModuleId can not be blank.";
                    break;
                }
                // Checked last, so a bad module or a zero ModuleId is reported before a missing
                // video id.
                if (string.IsNullOrEmpty(_item.YouTubeVideoId))
                {
                    opResult = "YouTub video id can not be blank.";
                    break;
                }
            }

            return opResult;
        }

        /// <summary>
        /// this function is written to validate the input paramter of UpdateYouTubeVideoList function.
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateUpdateYouTubeVideoList(List<UpdateYouTubeVideoViewModel> _Request)
        {
            string opResult = string.Empty;
            // A null list throws at foreach and is handled by the public method's catch, not here.
            foreach (UpdateYouTubeVideoViewModel _item in _Request)
            {
                try
                {
                    // Same module test as every other list validator in this class.
                    Enum.Parse(typeof(CMModules), _item.Module.ToString(), true);
                }
                catch (ArgumentException)
                {
                    opResult = "Given module name is not supported.";
                    break;
                }
                if (_item.ModuleId == 0)
                {
                    opResult = "ModuleId can not be blank.";
                    break;
                }
                // As with tracks, an id of only whitespace passes this test.
                if (string.IsNullOrEmpty(_item.YouTubeVideoId))
                {
                    opResult = "YouTub video id can not be blank.";
                    break;
                }
            }

            return opResult;
        }

        /// <summary>
        /// this function is written to validate the input paramter of GetModuleYouTubeVideoList function.
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateGetModuleYouTubeVideoList(CommonPagingFilterRequest<ModuleIdRequestModel> _Request)
        {
            // Identical checks and order to the SoundCloud per-module validator.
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
            try
            {
                // A module that does not parse gives the "not supported" message before ModuleId
                // is looked at.
                Enum.Parse(typeof(CMModules), _Request.Filter.Module.ToString(), true);
            }
            catch (ArgumentException)
            {
                return "Given module name is not supported.";
            }
            if (_Request.Filter.ModuleId == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// this function is written to validate the input paramter of GetAllSoundCloudTrackList_RedeemBeat function.
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateGetAllSoundCloudTrackList_RedeemBeat(CommonPagingFilterRequest<PromoteSongVideoRequestViewModel> _Request)
        {
            // When called from the public method, Filter has already been defaulted, so it is not
            // examined.
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            // Only zero is rejected; a negative PageIndex passes to the DAL.
            if (_Request.PageIndex == 0)
            {
                return "Page index can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// this function is written to validate the input paramter of GetAllTubeVideoList_RedeemBeat function.
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateGetAllTubeVideoList_RedeemBeat(CommonPagingFilterRequest<PromoteSongVideoRequestViewModel> _Request)
        {
            // Same two checks as the SoundCloud redeem-beat validator.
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

        #endregion

        /// <summary>
        /// A single static NLog logger shared by all instances, named after this class by
        /// GetCurrentClassLogger.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
    }
}
