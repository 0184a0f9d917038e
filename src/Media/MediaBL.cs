/*
 * Runs the business rules for media. Each update method validates the request, uploads the file
 * content to S3 through FileServerCommunicator, copies the returned MediaURL, MediaURL_S and
 * MediaURL_T onto the request, and only then asks the MediaDAL created in the constructor to save
 * it. A failed upload returns an error before the data layer is called. UploadMedia stores the
 * file with no database write. The two delete methods turn one or many module ids into the id
 * string that the data layer's delete takes. The validation helpers return an empty string when
 * the input passes, or an error text.
 */
using PrivoRo.DataAccessLayer.Media;
using PrivoRo.Models.Common;
using PrivoRo.Models.Media;
using PrivoRo.Utilities;
using NLog;
using System;
using System.Collections.Generic;

namespace PrivoRo.BusinessLayer.Media
{
    public class MediaBL
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private MediaDAL _MediaDAL;

        /// <summary>
        /// Constructor
        /// </summary>
        public MediaBL()
        {
            _MediaDAL = new MediaDAL();
        }

        /// <summary>
        /// Update single media type
        /// </summary>   
        public CommonServiceResponse<MediaViewModel> UpdateSingleMediaType(UploadMediaRequest _Request, long UserId)
        {
            CommonServiceResponse<MediaViewModel> _Result = new CommonServiceResponse<MediaViewModel>();
            string valMsg = ValidateUpdateSingleMediaType(_Request);
            if (valMsg != string.Empty)
            {
                _Result.Result = (int)Result.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorType.InputValidation, ErrorText = valMsg };
                return _Result;
            }
            DeleteMediaRequest deleteMediaRequest = new DeleteMediaRequest();
            FileServerCommunicator _CommServerCommunicator = new FileServerCommunicator();
            // The upload has to happen first because the data layer saves the URLs that the upload
            // returns.
            UploadMediaResult uploadMediaResult = _CommServerCommunicator.UploadMediaContentOnS3(_Request, UserId);
            if (!uploadMediaResult.Result)
            {
                return UploadFailure();
            }
            _Request.MediaURL = uploadMediaResult.MediaURL;
            _Request.MediaURL_S = uploadMediaResult.MediaURL_S;
            _Request.MediaURL_T = uploadMediaResult.MediaURL_T;
            // The DAL's response, success or failure, is returned as it is.
            _Result = _MediaDAL.UpdateSingleMediaType(_Request, UserId, ref deleteMediaRequest);
            return _Result;
        }

        /// <summary>
        /// Upload Media Types
        /// </summary>      
        public UploadMediaResult UploadMedia(UploadMediaRequest _Request, long UserId)
        {
            // On a validation failure the caller gets only Result = false, with no error text, so
            // it cannot tell this case apart from a failed upload.
            UploadMediaResult _Result = new UploadMediaResult();
            string valMsg = ValidateUploadMedia(_Request);
            if (valMsg != string.Empty)
            {
                _Result.Result = false;
                return _Result;
            }
            logger.Info("23");
            FileServerCommunicator _CommServerCommunicator = new FileServerCommunicator();
            logger.Info("24");
            // Returns the file server's result unchanged. No database record is written by this
            // method.
            _Result = _CommServerCommunicator.UploadMediaContentOnS3(_Request, UserId);
            return _Result;
        }


        /// <summary>
        /// Update multiple media type
        /// </summary>      
        public CommonServiceResponse<MediaViewModel> UpdateMultipleMediaType(UploadMediaRequest _Request, long UserId, string IPAddress)
        {
            CommonServiceResponse<MediaViewModel> _Result = new CommonServiceResponse<MediaViewModel>();
            string valMsg = ValidateUpdateMultipleMediaType(_Request);
            if (valMsg != string.Empty)
            {
                _Result.Result = (int)Result.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorType.InputValidation, ErrorText = valMsg };
                return _Result;
            }
            FileServerCommunicator _CommServerCommunicator = new FileServerCommunicator();
            UploadMediaResult uploadMediaResult = _CommServerCommunicator.UploadMediaContentOnS3(_Request, UserId);
            if (!uploadMediaResult.Result)
            {
                return UploadFailure();
            }
            _Request.MediaURL = uploadMediaResult.MediaURL;
            _Request.MediaURL_S = uploadMediaResult.MediaURL_S;
            _Request.MediaURL_T = uploadMediaResult.MediaURL_T;
            // Works like UpdateSingleMediaType, except that the caller's IP address is also passed
            // to the data layer here.
            _Result = _MediaDAL.UpdateMultipleMediaType(_Request, UserId, IPAddress);
            return _Result;
        }

        /// <summary>
        /// Delete media detail
        /// </summary>       
        public CommonServiceResponse<bool> DeleteMediaDetail(List<ModuleIdRequestModel> _Request, long UserId)
        {
            CommonServiceResponse<bool> _Result = new CommonServiceResponse<bool>();
            string valMsg = ValidateDeleteMediaDetail(_Request);
            if (valMsg != string.Empty)
            {
                _Result.Result = (int)Result.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorType.InputValidation, ErrorText = valMsg };
                return _Result;
            }
            // Joins the module ids with commas and no spaces. For example, ids 5, 9 and 12 give
            // "5,9,12".
            string ID = string.Empty;
            foreach (var item in _Request)
            {
                if (ID == string.Empty)
                {
                    ID = item.ModuleId.ToString();
                }
                else
                {
                    ID = ID + "," + item.ModuleId.ToString();
                }
            }
            // An empty list passes validation, so the data layer is then called with an empty ID
            // string.
            return _MediaDAL.DeleteMediaDetail(ID, UserId);
        }


        /// <summary>
        /// Delete single media detail
        /// </summary>       
        public CommonServiceResponse<bool> DeleteMediaDetail(ModuleIdRequestModel _Request, long UserId)
        {
            CommonServiceResponse<bool> _Result = new CommonServiceResponse<bool>();
            string valMsg = ValidateSingleDeleteMediaDetail(_Request);
            if (valMsg != string.Empty)
            {
                _Result.Result = (int)Result.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceErrorType.InputValidation, ErrorText = valMsg };
                return _Result;
            }
            // Sends a single id as a string so the same data-layer delete serves both overloads.
            return _MediaDAL.DeleteMediaDetail(_Request.ModuleId.ToString(), UserId);
        }

        /// <summary>
        /// The answer when the file server did not store the media; nothing is saved then.
        /// </summary>
        private static CommonServiceResponse<MediaViewModel> UploadFailure()
        {
            return new CommonServiceResponse<MediaViewModel>
            {
                Result = (int)Result.Failure,
                Error_value = new CommonCustomError { ErrorCode = (int)ErrorCode.SystemGeneralError, ErrorText = "Media could not be uploaded." }
            };
        }

        #region Validation Method
        /// <summary>
        /// Checks run in order and the first failure is returned: file content, then Module not
        /// None, then ModuleId, then media type.
        /// </summary>
        private string ValidateUpdateSingleMediaType(UploadMediaRequest _Request)
        {
            if (_Request.FileContents.Length == 0) { return "Media content can not be blank."; }
            if(_Request.Module == CMModules.None) { return "Module can not be blank.";  }
            if (_Request.ModuleId == 0) { return "ModuleId can not be blank.";  }
            if (_Request.TypeOfMedia == 0) { return "Media type can not be blank."; }
            return string.Empty;
        }

        /// <summary>
        /// Same checks as the update validators except ModuleId, which is not required for a bare
        /// upload.
        /// </summary>
        private string ValidateUploadMedia(UploadMediaRequest _Request)
        {
            if (_Request.FileContents.Length == 0) { return "Media content can not be blank."; }
            if (_Request.Module == CMModules.None) { return "Module can not be blank."; }
            logger.Info("23.1");
            if (_Request.TypeOfMedia == 0) { return "Media type can not be blank."; }
            return string.Empty;
        }
        /// <summary>
        /// A null list is rejected. Any item whose ModuleId is 0 sets the message, and the loop
        /// continues through the remaining items with the same text.
        /// </summary>
        private string ValidateDeleteMediaDetail(List<ModuleIdRequestModel> _Request)
        {
            string valMsg = string.Empty;
            if (_Request == null) { return "Request parameter can not be blank."; }
            foreach (var item in _Request)
            {
                if (item.ModuleId == 0) { valMsg = "Media id can not be blank."; }
            }            
            return valMsg;
        }
        private string ValidateSingleDeleteMediaDetail(ModuleIdRequestModel _Request)
        {
            string valMsg = string.Empty;
            if (_Request == null) { return "Request parameter can not be blank."; }           
            // Unlike the other validators, the message is stored and returned at the end, with the
            // same result as returning it at once.
            if (_Request.ModuleId == 0) { valMsg = "Media id can not be blank."; }
            return valMsg;
        }
        /// <summary>
        /// Makes the same checks, in the same order, as ValidateUpdateSingleMediaType.
        /// </summary>
        private string ValidateUpdateMultipleMediaType(UploadMediaRequest _Request)
        {
            if (_Request.FileContents.Length == 0) { return "Media content can not be blank."; }
            if (_Request.Module == CMModules.None) { return "Module can not be blank."; }
            if (_Request.ModuleId == 0) { return "ModuleId can not be blank."; }
            if (_Request.TypeOfMedia == 0) { return "Media type can not be blank."; }
            return string.Empty;
        }
        #endregion
    } // class end
}
