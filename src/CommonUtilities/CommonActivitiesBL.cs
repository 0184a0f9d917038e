/*
 * Validates requests to change a module's publish state or to delete a module, and passes valid
 * ones to CommonActivitiesDAL. Each public method runs its private validator first. If the
 * validator returns any text, the call ends with a Failure result carrying the Validation error
 * code, and the DAL is never reached. Only an empty string lets the request and user id through to
 * the DAL, whose response is returned unchanged. Any exception from validation or the DAL is
 * logged and turned into a Failure result with the Exception error code.
 */
using PrivoRo.DataAccessLayer.CommonUtilities;
using PrivoRo.Models.Common;
using NLog;
using System;

namespace PrivoRo.BusinessLayer.CommonUtilities
{
    public class CommonActivitiesBL
    {
        /// <summary>
        /// Created once in the constructor and shared by both public methods; nothing else assigns
        /// it.
        /// </summary>
        private CommonActivitiesDAL _CommonActivitiesDAL;

        public CommonActivitiesBL()
        {
            _CommonActivitiesDAL = new CommonActivitiesDAL();
        }

        #region Methods

        /// <summary>
        /// this function will be used to make publish unpublish any module.
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<bool> UpdatePublishUnPublishDetail(MakePublishUnPublishRequest _Request, long UserId)
        {
            logger.Info("Business Logic engine: UpdatePublishUnPublishDetail function called.");


            CommonServiceResponse<bool> _response = new CommonServiceResponse<bool>();
            try
            {
                // An empty string is the validator's only success signal; any other text is the
                // message returned to the caller.
                string opResult = ValidateUpdatePublishUnPublishDetail(_Request);
                if (opResult != string.Empty)
                {
                    _response.Result = (int)ServiceResult.Failure;
                    _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = opResult };
                    return _response;
                }

                // On success the whole response object is replaced by the DAL's, so Result and
                // Error_value are whatever the DAL set.
                _response = _CommonActivitiesDAL.UpdatePublishUnPublishDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // If the DAL call threw, the assignment above never completed, so the error is
                // written onto the fresh object created at the start of the method.
                _response.Result = (int)ServiceResult.Failure;
                _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in updating publish info." };
            }

            return _response;
        }

        /// <summary>
        /// this function will be used to delete any module.
        /// </summary>
        /// <param name="_Request"></param>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public CommonServiceResponse<bool> DeleteModuleDetail(ModuleIdRequestModel _Request, long UserId)
        {
            logger.Info("Business Logic engine: DeleteModuleDetail function called.");


            CommonServiceResponse<bool> _response = new CommonServiceResponse<bool>();
            try
            {
                // Uses the same checks as the publish path; the first failing check decides the
                // message.
                string opResult = ValidateDeleteModuleDetail(_Request);
                if (opResult != string.Empty)
                {
                    _response.Result = (int)ServiceResult.Failure;
                    _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = opResult };
                    return _response;
                }

                // The DAL receives the request and user id as given; this layer adds nothing
                // beyond the checks above.
                _response = _CommonActivitiesDAL.DeleteModuleDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _response.Result = (int)ServiceResult.Failure;
                _response.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in updating publish info." };
            }

            return _response;
        }

        #endregion

        #region Validation methods

        /// <summary>
        /// this function is written to validate the input paramter of UpdatePublishUnPublishDetail function.
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateUpdatePublishUnPublishDetail(MakePublishUnPublishRequest _Request)
        {
            // A null request makes this property access throw, and the caller's catch then reports
            // it with the Exception error code instead of a validation message.
            if (_Request.Module.Equals(null))
            {
                return "Module can not be blank.";
            }
            // CMModules.None counts as no module and gets the same message as a missing one.
            if (_Request.Module == CMModules.None)
            {
                return "Module can not be blank.";
            }
            // ModuleId is converted with Convert.ToInt64 before the test. Only zero is rejected,
            // so for example -5 passes on to the DAL.
            if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }

            return string.Empty;
        }

        /// <summary>
        /// this function is written to vallidate the input parameter of DeleteModuleDetail function.
        /// </summary>
        /// <param name="_Request"></param>
        /// <returns></returns>
        private string ValidateDeleteModuleDetail(ModuleIdRequestModel _Request)
        {
            // Same three checks, in the same order, as the publish validator. It returns at the
            // first failure, so only one message is ever reported.
            if (_Request.Module.Equals(null))
            {
                return "Module can not be blank.";
            }
            if (_Request.Module == CMModules.None)
            {
                return "Module can not be blank.";
            }
            if (Convert.ToInt64(_Request.ModuleId) == 0)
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
