/*
 * Accepts a user's report about an item, checks that the request names the item, its owner and its
 * type, and forwards a valid report to OffenceDataDAL together with the reporting user's id and IP
 * address. An invalid request gets a Failure result carrying a Validation error code and the
 * message of the first failed check, and the data layer is not called.
 */
using System;
using NLog;

using PrivoRo.DataAccessLayer;
using PrivoRo.DataAccessLayer.OffenceData;
using PrivoRo.DataAccessLayer.Discuss;
using PrivoRo.Models.OffenceData;
using PrivoRo.Models.Common;
using PrivoRo.Models;

namespace PrivoRo.BusinessLayer.OffenceData
{
    public class OffenceDataBL
    {
        #region Global Variable

        /// <summary>
        /// Created in the constructor and the only data-layer object ReportData calls, so an
        /// instance is usable as soon as it is constructed.
        /// </summary>
        OffenceDataDAL _OffenceDataDAL;
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion

        #region Public Methods

        /// <summary>
        /// Constructor to Offence Data Business Layer class
        /// </summary>
        public OffenceDataBL()
        {
            _OffenceDataDAL = new OffenceDataDAL();
        }

        /// <summary>
        /// Function to Report user data
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        public CommonServiceResponse<bool> ReportData(BlockDataViewModel _Request, long UserId, string IPAddress)
        {
            CommonServiceResponse<bool> _Response = new CommonServiceResponse<bool>();
            string ValidationText = ValidateReportData(_Request);
            // The validator returns an empty string when the request passes; any other text
            // becomes the error text sent back to the caller.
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
            // There is no try/catch here, so an exception from the data layer reaches the caller,
            // and a normal data-layer response is returned unchanged.
            return _OffenceDataDAL.ReportData(_Request, UserId, IPAddress);
        }

        /// <summary>
        /// Function to validate Report Data Request
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateReportData(BlockDataViewModel _Request)
        {
            // Checks run in order and stop at the first failure: null request, then a zero
            // ModuleId, ModuleOwnerId or ModuleType, each reported with its own message.
            if (_Request == null)
            {
                return "Request parameter can not be blank.";
            }
            else if (_Request.ModuleId == 0)
            {
                return "Id can not be blank.";
            }
            else if (_Request.ModuleOwnerId == 0)
            {
                return "Owner id can not be blank.";
            }
            else if (_Request.ModuleType == 0)
            {
                return "Type can not be blank.";
            }
            return String.Empty;
        }
        #endregion
    }
}
