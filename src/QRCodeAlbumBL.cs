/*
 * Validates album, favorite-list and NFC card requests, then hands them to a single QRCodeAlbumDAL
 * instance created in the constructor and returns its response unchanged. Each public method
 * follows the same shape: log the call, reject blank or zero input with a Failure result carrying
 * a Validation error, and otherwise replace the local response with the one the data layer
 * returns. Any exception, including one thrown during validation, is logged and turned into a
 * Failure result with an Exception error code. Callers therefore check Result and Error_value
 * rather than catching exceptions.
 */
using PrivoRo.DataAccessLayer;
using PrivoRo.Models.Common;
using PrivoRo.Models.QRCode;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoRo.BusinessLayer
{
    public class QRCodeAlbumBL
    {
        /// <summary>
        /// Created once per business-layer instance and shared by every method; no method replaces
        /// it.
        /// </summary>
        private QRCodeAlbumDAL _QRCodeAlbumDAL;
        /// <summary>
        /// Static, so one logger is shared across all instances of this class.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public QRCodeAlbumBL()
        {
            _QRCodeAlbumDAL = new QRCodeAlbumDAL();
        }

        public CommonServiceResponse<AlbumViewModel> GetAlbumDetail(string _Request)
        {
            logger.Info("Business Logic engine: GetAlbumDetail function called.");
            // Built up front so the catch block has an object to mark as failed when the data
            // layer throws before a result is assigned.
            CommonServiceResponse<AlbumViewModel> _Response = new CommonServiceResponse<AlbumViewModel>();
            try
            {
                // Null and empty codes are rejected without calling the data layer;
                // whitespace-only codes pass through.
                if (string.IsNullOrEmpty(_Request))
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = "Album code can not be blank." };
                    return _Response;
                }
                // The data layer's response replaces the local one wholesale, so its Result and
                // Error_value are returned exactly as they come back.
                _Response = _QRCodeAlbumDAL.GetAlbumDetail(_Request);
            }
            catch (Exception ex)
            {
                // When the DAL call throws, _Response is still the instance created above, so the
                // failure fields are set on an otherwise empty response.
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in logout." };
            }
            return _Response;
        }
        /// <summary>
        /// Same flow as GetAlbumDetail, but looks the album up by its key instead of its code.
        /// </summary>
        public CommonServiceResponse<AlbumViewModel> GetAlbumDetail_HashKey(string _Request)
        {
            logger.Info("Business Logic engine: GetAlbumDetail_HashKey function called.");
            CommonServiceResponse<AlbumViewModel> _Response = new CommonServiceResponse<AlbumViewModel>();
            try
            {
                if (string.IsNullOrEmpty(_Request))
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = "Album key can not be blank." };
                    return _Response;
                }
                _Response = _QRCodeAlbumDAL.GetAlbumDetail_HashKey(_Request);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in logout." };
            }
            return _Response;
        }

        /// <summary>
        /// No input check here: any user id, including zero or negative, goes straight to the data
        /// layer.
        /// </summary>
        public CommonServiceResponse<List<AlbumViewModel>> GetAlbumList(long _UserId)
        {
            logger.Info("Business Logic engine: GetAlbumList function called.");
            CommonServiceResponse<List<AlbumViewModel>> _Response = new CommonServiceResponse<List<AlbumViewModel>>();
            try
            {
                _Response = _QRCodeAlbumDAL.GetAlbumList(_UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in logout." };
            }
            return _Response;
        }
        /// <summary>
        /// Mirrors GetAlbumList, with the same unchecked user id, but queries favorites.
        /// </summary>
        public CommonServiceResponse<List<AlbumViewModel>> GetFavoriteAlbumList(long _UserId)
        {
            logger.Info("Business Logic engine: GetFavoriteAlbumList function called.");
            CommonServiceResponse<List<AlbumViewModel>> _Response = new CommonServiceResponse<List<AlbumViewModel>>();
            try
            {
                _Response = _QRCodeAlbumDAL.GetFavoriteAlbumList(_UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in logout." };
            }
            return _Response;
        }
        /// <summary>
        /// UserId and IPAddress are passed through untouched; only the request body is validated.
        /// </summary>
        public CommonServiceResponse<AlbumViewModel> AddAlbumToFavoriteList(ModuleIdRequestModel _Request, long UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: AddAlbumToFavoriteList function called.");
            CommonServiceResponse<AlbumViewModel> _Response = new CommonServiceResponse<AlbumViewModel>();
            try
            {
                string ValidateResult = ValidateAddAlbumToFavoriteList(_Request);
                // Validators signal success with string.Empty, so any non-empty text is itself the
                // error message sent back.
                if (ValidateResult != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateResult };
                    return _Response;
                }
                _Response = _QRCodeAlbumDAL.AddAlbumToFavouriteList(_Request, UserId, IPAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in adding album to favorite list." };
            }
            return _Response;
        }
        /// <summary>
        /// Stricter than adding: removal needs a non-zero ModuleId, while adding also accepts an
        /// album code alone.
        /// </summary>
        public CommonServiceResponse<bool> RemoveAlbumFromFavoriteList(ModuleIdRequestModel _Request, long UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: RemoveAlbumFromFavoriteList function called.");
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();
            try
            {
                string ValidateResult = ValidateRemoveAlbumFromFavoriteList(_Request);
                if (ValidateResult != string.Empty)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = ValidateResult };
                    return _Response;
                }
                // Logged only after validation passes, so _Request is known to be non-null here.
                logger.Info(_Request.ModuleId);
                _Response = _QRCodeAlbumDAL.RemoveAlbumFromFavouriteList(_Request, UserId, IPAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in removing album from favorite list." };
            }
            return _Response;
        }
        /// <summary>
        /// Returns the first failing rule's message or string.Empty. It runs inside the caller's
        /// try, so if Convert.ToInt64 throws on ModuleId, the caller reports an Exception error
        /// rather than a Validation one.
        /// </summary>
        private string ValidateAddAlbumToFavoriteList(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            // Passes when either identifier is present: ModuleId 0 with AlbumCode "A1" is
            // accepted, and ModuleId 5 with no code is accepted. Only ModuleId 0 with a null or
            // empty code fails.
            if (Convert.ToInt64(_Request.ModuleId) == 0 && string.IsNullOrEmpty(_Request.AlbumCode))
            {
                return "ModuleId can not be blank.";
            }
            return string.Empty;
        }
        private string ValidateRemoveAlbumFromFavoriteList(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            // AlbumCode is ignored here; ModuleId 0 fails even when an album code is supplied, and
            // a negative id passes.
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }
            return string.Empty;
        }

        /// <summary>
        /// Only blankness of the NFC id is checked; its format is left to the data layer, whose
        /// long result is returned as is.
        /// </summary>
        public CommonServiceResponse<long> SaveSongCardUID(string _NFCID)
        {
            logger.Info("Business Logic engine: SaveSongCardUID function called.");
            CommonServiceResponse<long> _Response = new CommonServiceResponse<long>();
            try
            {
                if (string.IsNullOrEmpty(_NFCID))
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = "NFC ID can not be blank." };
                    return _Response;
                }
                _Response = _QRCodeAlbumDAL.SaveSongCardUID(_NFCID);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in adding NFC ID Detail." };
            }
            return _Response;
        }

        /// <summary>
        /// Takes no input, so the only failure path is an exception from the data layer.
        /// </summary>
        public CommonServiceResponse<List<AlbumViewModel>> GetAlbumList_ToWriteNFC()
        {
            logger.Info("Business Logic engine: GetAlbumList_ToWriteNFC function called.");
            CommonServiceResponse<List<AlbumViewModel>> _Response = new CommonServiceResponse<List<AlbumViewModel>>();
            try
            {
                _Response = _QRCodeAlbumDAL.GetAlbumList_ToWriteNFC();
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting album details." };
            }
            return _Response;
        }

        public CommonServiceResponse<long> SaveNFCAlbumLinkDetail(NFCAlbumLinkViewModel _Request)
        {
            logger.Info("Business Logic engine: SaveSongCardUID function called.");
            CommonServiceResponse<long> _Response = new CommonServiceResponse<long>();
            try
            {
                // Checks run in a fixed order (NFC id, then hash key, then album id), and the
                // first failure returns, so only one validation message is reported per call.
                if (string.IsNullOrEmpty(_Request.NFCUID))
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = "NFC ID can not be blank." };
                    return _Response;
                }
                if (string.IsNullOrEmpty(_Request.LinkHashKey))
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = "Hash Key can not be blank." };
                    return _Response;
                }
                // Zero and negative ids are rejected; for example, AlbumId 0 fails and 12 passes.
                // A value that Convert cannot turn into an Int32 throws and is reported by the
                // catch as an Exception error.
                if (Convert.ToInt32(_Request.AlbumId) <= 0)
                {
                    _Response.Result = (int)ServiceResult.Failure;
                    _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Validation, ErrorText = "Album Id can not be blank." };
                    return _Response;
                }
                // Request fields are unpacked into separate arguments; the DAL receives the
                // original AlbumId, not the converted Int32.
                _Response = _QRCodeAlbumDAL.SaveNFCAlbumLinkDetail(_Request.NFCUID,_Request.AlbumId,_Request.LinkHashKey);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Response.Result = (int)ServiceResult.Failure;
                _Response.Error_value = new CommonCustomError() { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in adding NFC ID Detail." };
            }
            return _Response;
        }
    }
}
