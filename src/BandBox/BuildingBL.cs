/*
 * Validates building requests and passes them to a data access object that each instance creates
 * for itself, returning that object's service response. A zero building id returns a failure
 * response with a validation error code and never reaches the data layer. When a detail lookup
 * succeeds, the building view model gets fixed link and share text before it is returned. Room
 * filtering passes straight through without checks.
 */
using PrivoRo.DataAccessLayer;
using PrivoRo.DataAccessLayer.BandBox;
using PrivoRo.Models.Common;
using PrivoRo.Models.BandBox;
using PrivoRo.Utilities.Logger;
using PrivoRo.Utilities.ErrorHandler;
using System.Collections.Generic;
using NLog;
using PrivoRo.Utilities;


namespace PrivoRo.BusinessLayer.BandBox
{
    public class BuildingBL
    {
        /// <summary>
        /// Created in the constructor and used by every query method, so each BuildingBL holds its
        /// own data access instance.
        /// </summary>
        private BuildingDAL _BuildingDAL;
        public BuildingBL()
        {
            _BuildingDAL = new BuildingDAL();
        }
        /// <summary>
        /// <para>Purpose : To get building room list.</para> 
        /// </summary>
        public CommonServiceResponse<List<RoomViewModel>> BuildingRoomList(int BuildingId, long UserId)
        {
            // Zero counts as a missing id. The result is Failure while the error code is
            // Validation, so callers must check both. Negative ids are not rejected.
            if (BuildingId == 0)
            {
                return new CommonServiceResponse<List<RoomViewModel>>
                {
                    Result = (int)ServiceResult.Failure,
                    Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = "Building id can not blank." }
                };
            }
            return _BuildingDAL.BuildingRoomList(BuildingId, UserId);
        }
        /// <summary>
        /// <para>Purpose : To get building detail.</para> 
        /// </summary>
        public CommonServiceResponse<BuildingViewModel> BuildingDetail(int BuildingId)
        {
            CommonServiceResponse<BuildingViewModel> objResponse = new CommonServiceResponse<BuildingViewModel>();
            if (BuildingId == 0)
            {
                objResponse.Result = (int)ServiceResult.Failure;
                objResponse.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = "Building id can not blank." };
                return objResponse;
            }
            // The data layer's response replaces the local one entirely, so only its Result
            // decides whether the fields below are set.
            objResponse = _BuildingDAL.BuildingDetail(BuildingId);
            if (objResponse.Result == (int)ServiceResult.Success)
            {
                // These values are constants set here, not loaded from the data layer. On a
                // non-success result the view model is returned as the data layer built it.
                objResponse.Result_value.AboutUsLink = "https://portal.example/Home/AboutUs";
                objResponse.Result_value.TermAndPrivacyLink = "https://portal.example/Home/TermAndPrivacy";
                objResponse.Result_value.LicenceAgreementLink = "https://portal.example/Home/LicenceAgreement";
                objResponse.Result_value.ShareTitle = "Studio Pre Opening app links";
                objResponse.Result_value.ShareMessage = "Android https://portal.example/Home/TermAndPrivacy, iOS http://portal.example/Home/TermAndPrivacy";
                objResponse.Result_value.AcceptAgreementLink = "http://portal.example/Home/MembershipAgreement";
                objResponse.Result_value.BookingCancelPolicyLink = "http://portal.example/Home/MembershipAgreement#cancel-policy";
            }
            return objResponse;
        }
        /// <summary>
        /// <para>Purpose : To filter building rooms.</para> 
        /// </summary>
        public CommonServiceResponse<List<RoomViewModel>> FilterRooms(RoomFilterRequestViewModel _Request, long UserId)
        {
            // A null request or a zero user id reaches the data layer unchanged.
            return _BuildingDAL.FilterRooms(_Request, UserId);
        }
        /// <summary>
        /// Static NLog logger for this class, shared by all instances.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
