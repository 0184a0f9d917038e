/*
 * Validates and forwards requests about producer profiles, producer services, favourites,
 * testimonials and shared media to one RecordDAL instance per RecordBL object. Most operations run
 * a matching Validate method first: an empty string lets the request through to the DAL, and any
 * other text becomes a Failure response with the Validation error code, without calling the DAL.
 * Exceptions raised inside those operations' try blocks, from validators or the DAL, are logged
 * and become a Failure response with the Exception code. Creating a testimonial and sharing media
 * also push a notification to a user id the DAL writes back through a ref argument.
 */
using PrivoRo.DataAccessLayer.Record;
using PrivoRo.Models.Common;
using PrivoRo.Models.Record;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using PrivoRo.Utilities.PushNotification;

namespace PrivoRo.BusinessLayer.Record
{
    /// <summary>
    /// Each wrapped operation follows the same sequence: log entry, create an empty response,
    /// validate, and then either return the validation failure or replace the response with the
    /// DAL's. A few pass-through members skip every step except the DAL call.
    /// </summary>
    public class RecordBL
    {
        /// <summary>
        /// Assigned once in the constructor and never reassigned, so every method on an instance
        /// talks to the same RecordDAL object.
        /// </summary>
        RecordDAL _RecordDAL;
        /// <summary>
        /// Creates the DAL eagerly, so a failure while constructing RecordDAL surfaces here and not
        /// inside any method's try block.
        /// </summary>
        public RecordBL()
        {
            _RecordDAL = new RecordDAL();
        }
        /// <summary>
        /// Static, so one logger serves every RecordBL instance. Wrapped operations write an Info
        /// line on entry and pass caught exceptions to Error, while the response text stays
        /// generic.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Validation only checks that ModuleId is present and non-zero. The lookup itself,
        /// including how UserId is applied, happens in the DAL.
        /// </summary>
        public CommonServiceResponse<AdvancedProducerViewModel> GetLastVisitProducerDetail(ModuleIdRequestModel _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetLastVisitProducerDetail function called.");
            // A fresh response is needed so the validation branch and the catch block have an
            // object to fill. On success it is replaced wholesale by the DAL's response.
            var _Result = new CommonServiceResponse<AdvancedProducerViewModel>();
            try
            {
                var _ValidateMsg = ValidateGetLastVisitProducerDetail(_Request);
                // The validators here return string.Empty on success and a non-empty message on
                // failure. Any text at all therefore stops the call before the DAL is reached.
                if (_ValidateMsg != string.Empty)
                {
                    // Result alone only says Failure. ErrorCode carries Validation here and
                    // Exception in the catch block, which lets a caller tell bad input from a
                    // runtime error.
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                // The DAL's response is returned as built, including its own Result and
                // Error_value, so this layer adds nothing on the success path.
                _Result = _RecordDAL.GetLastVisitProducerDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                // The exception detail goes only to the log; the caller receives the fixed text
                // below.
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }
            return _Result;
        }

        /// <summary>
        /// Returns one page of producers in a paging container. The validator also fills a missing
        /// Filter.Location before the DAL sees the request.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedProducerViewModel>>> GetFindProducerList(CommonPagingFilterRequest<ProducerFilterViewModel> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetFindProducerList function called.");
            var _Result = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedProducerViewModel>>>();
            try
            {
                // This call must come before the DAL call below, because
                // ValidateGetFindProducerList replaces a null Filter.Location with a new
                // GeoLocation. Skipping or reordering it would hand the DAL a null Location.
                var _ValidateMsg = ValidateGetFindProducerList(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                // Paging and filter values reach the DAL unchanged apart from that Location
                // default.
                _Result = _RecordDAL.GetFindProducerList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }
            return _Result;
        }

        /// <summary>
        /// Takes no request object, only UserId, so there is nothing to validate. Only the
        /// try/catch wrapper applies.
        /// </summary>
        public CommonServiceResponse<ListServiceProducerViewModel> GetListServiceProducerDetail(Int64 UserId)
        {
            logger.Info("Business Logic engine: GetListServiceProducerDetail function called.");
            var _Result = new CommonServiceResponse<ListServiceProducerViewModel>();
            try
            {
                _Result = _RecordDAL.GetListServiceProducerDetail(UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                // This failure text differs from the list methods' "Error in fetching data."
                // wording.
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting detail." };
            }
            return _Result;
        }

        /// <summary>
        /// Same shape as GetListServiceProducerDetail. The returned list comes straight from the
        /// DAL.
        /// </summary>
        public CommonServiceResponse<List<ServiceMasterViewModel>> GetServiceMasterDetail(Int64 UserId)
        {
            logger.Info("Business Logic engine: GetServiceMasterDetail function called.");
            var _Result = new CommonServiceResponse<List<ServiceMasterViewModel>>();
            try
            {
                _Result = _RecordDAL.GetServiceMasterDetail(UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in getting detail." };
            }
            return _Result;
        }

        /// <summary>
        /// No logging, validation or try/catch here. An exception from the DAL reaches the caller
        /// unhandled, and the response is whatever the DAL builds.
        /// </summary>
        public CommonServiceResponse<Int64> CreateProducerProfile(CreateUpdateProducerProfile _Request, Int64 UserId)
        {
            return _RecordDAL.CreateProducerProfile(_Request, UserId);
        }

        /// <summary>
        /// Pass-through like CreateProducerProfile: no validator is called on this path, and DAL
        /// exceptions propagate to the caller.
        /// </summary>
        public CommonServiceResponse<bool> UpdateProducerProfile(CreateUpdateProducerProfile _Request, Int64 UserId)
        {
            return _RecordDAL.UpdateProducerProfile(_Request, UserId);
        }

        /// <summary>
        /// IPAddress is not validated or used here; it is handed to the DAL together with UserId.
        /// </summary>
        public CommonServiceResponse<Int64> CreateProducerService(ProducerServicesViewModel _Request, Int64 UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: CreateProducerService function called.");
            var _Result = new CommonServiceResponse<Int64>();
            try
            {
                // The validator accepts either a chosen ServiceId or a free-text ServiceTitle, and
                // it also needs a non-zero ProducerId.
                var _ValidateMsg = ValidateCreateProducerService(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.CreateProducerService(_Request, UserId, IPAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in adding servie." };
            }
            return _Result;
        }

        /// <summary>
        /// The validator requires ProducerServiceId, which identifies the row to change, before it
        /// looks at ServiceId or ServiceTitle.
        /// </summary>
        public CommonServiceResponse<bool> UpdateProducerService(ProducerServicesViewModel _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: UpdateProducerService function called.");
            var _Result = new CommonServiceResponse<bool>();
            try
            {
                var _ValidateMsg = ValidateUpdateProducerService(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.UpdateProducerService(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in updating service." };
            }
            return _Result;
        }

        /// <summary>
        /// The service to delete is named by ModuleId. If it converts to zero, the call is rejected
        /// before the DAL runs.
        /// </summary>
        public CommonServiceResponse<bool> DeleteProducerService(ModuleIdRequestModel _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: DeleteProducerService function called.");
            var _Result = new CommonServiceResponse<bool>();
            try
            {
                var _ValidateMsg = ValidateDeleteProducerService(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.DeleteProducerService(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in deleting service." };
            }
            return _Result;
        }

        /// <summary>
        /// Only ModuleId is checked. Any other fields of MakePublishUnPublishRequest reach the DAL
        /// as given.
        /// </summary>
        public CommonServiceResponse<bool> UpdateProducerServicePublishInfo(MakePublishUnPublishRequest _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: UpdateProducerServicePublishInfo function called.");
            var _Result = new CommonServiceResponse<bool>();
            try
            {
                var _ValidateMsg = ValidateUpdateProducerServicePublishInfo(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.UpdateProducerServicePublishInfo(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in updating service publish detail." };
            }
            return _Result;
        }

        /// <summary>
        /// Uses the same filter type as GetFindProducerList, but its validator leaves
        /// Filter.Location untouched.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedProducerViewModel>>> GetFavoriteProducerList(CommonPagingFilterRequest<ProducerFilterViewModel> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetFavoriteProducerList function called.");
            var _Result = new CommonServiceResponse<CommonPagingResultContainer<List<AdvancedProducerViewModel>>>();
            try
            {
                var _ValidateMsg = ValidateGetFavoriteProducerList(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.GetFavoriteProducerList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }
            return _Result;
        }

        /// <summary>
        /// The Int64 in the response comes from the DAL; this method does not set Data itself.
        /// </summary>
        public CommonServiceResponse<Int64> AddProducerToFavouriteList(ModuleIdRequestModel _Request, Int64 UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: AddProducerToFavouriteList function called.");
            var _Result = new CommonServiceResponse<Int64>();
            try
            {
                var _ValidateMsg = ValidateAddProducerToFavouriteList(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.AddProducerToFavouriteList(_Request, UserId, IPAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in adding producer in favorite list." };
            }
            return _Result;
        }

        /// <summary>
        /// Mirrors AddProducerToFavouriteList with the same ModuleId rule, but returns a bool
        /// response from the DAL.
        /// </summary>
        public CommonServiceResponse<bool> RemoveProducerFromFavouriteList(ModuleIdRequestModel _Request, Int64 UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: RemoveProducerFromFavouriteList function called.");
            var _Result = new CommonServiceResponse<bool>();
            try
            {
                var _ValidateMsg = ValidateRemoveProducerFromFavouriteList(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.RemoveProducerFromFavouriteList(_Request, UserId, IPAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in removing producer from favorite list." };
            }
            return _Result;
        }

        /// <summary>
        /// The only shown caller of RecordDAL.CreateTestimonial. The DAL both stores the
        /// testimonial and reports, through ref, which user to notify.
        /// </summary>
        public CommonServiceResponse<bool> CreateTestimonial(TestimonialViewModel _Request, Int64 UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: CreateTestimonial function called.");
            var _Result = new CommonServiceResponse<bool>();
            try
            {
                var _ValidateMsg = ValidateCreateTestimonial(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }
                // C# requires a ref argument to be assigned before the call. Starting at 0 means a
                // DAL that never writes it causes no push, since only positive ids are notified.
                Int64 getProducerUserId = 0;
                _Result = _RecordDAL.CreateTestimonial(_Request, UserId, IPAddress, ref getProducerUserId);
                // The notification is sent only after the DAL call returns. A failed send is
                // logged by SendNotification and leaves the DAL's result as it is.
                if (getProducerUserId > 0)
                {
                    // The recipient is the id the DAL wrote back, not the calling UserId. The enum
                    // value chooses which kind of notification is sent.
                    MobileNotification.SendNotification(getProducerUserId, (int)PushNotificationEnums.Testimonial_Add_Band);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                // If the DAL throws, _Result is still the empty object from the top of the method,
                // so this sets a Failure on a response with no data.
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in creating testimonial." };
            }
            return _Result;
        }

        /// <summary>
        /// Needs a non-null Filter with a non-zero ProducerId. The list returned is paged by the
        /// DAL.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<TestimonialViewModel>>> GetTestimonialNotAttachedToProfile(CommonPagingFilterRequest<TestimonialRequestViewModel> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetTestimonialNotAttachedToProfile function called.");
            var _Result = new CommonServiceResponse<CommonPagingResultContainer<List<TestimonialViewModel>>>();
            try
            {
                var _ValidateMsg = ValidateGetTestimonialNotAttachedToProfile(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.GetTestimonialNotAttachedToProfile(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }
            return _Result;
        }

        /// <summary>
        /// Same validation rules as GetTestimonialNotAttachedToProfile, but calls a different DAL
        /// query.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<TestimonialViewModel>>> GetTestimonialAttachedToProfile(CommonPagingFilterRequest<TestimonialRequestViewModel> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetTestimonialAttachedToProfile function called.");
            var _Result = new CommonServiceResponse<CommonPagingResultContainer<List<TestimonialViewModel>>>();
            try
            {
                var _ValidateMsg = ValidateGetTestimonialAttachedToProfile(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.GetTestimonialAttachedToProfile(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }
            return _Result;
        }

        /// <summary>
        /// The int in the response comes from the DAL; this layer checks only that ProducerId and
        /// TestimonialId are non-zero.
        /// </summary>
        public CommonServiceResponse<int> AttachTestimonialToProfile(AddRemoveTestimonialFromProfileViewModel _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: AttachTestimonialToProfile function called.");
            var _Result = new CommonServiceResponse<int>();
            try
            {
                var _ValidateMsg = ValidateAttachTestimonialToProfile(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.AttachTestimonialToProfile(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in attach testimonial to profile." };
            }
            return _Result;
        }

        /// <summary>
        /// Its validator applies the same ProducerId and TestimonialId checks as attach and detach,
        /// so each operation fails with the same messages.
        /// </summary>
        public CommonServiceResponse<int> DeleteTestimonial(AddRemoveTestimonialFromProfileViewModel _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: DeleteTestimonial function called.");
            var _Result = new CommonServiceResponse<int>();
            try
            {
                var _ValidateMsg = ValidateDeleteTestimonial(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.DeleteTestimonial(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in delete testimonial." };
            }
            return _Result;
        }

        /// <summary>
        /// Reverse of AttachTestimonialToProfile, with identical input checks. Its failure text
        /// says "detach ... from profile".
        /// </summary>
        public CommonServiceResponse<int> DetachTestimonialToProfile(AddRemoveTestimonialFromProfileViewModel _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: DetachTestimonialToProfile function called.");
            var _Result = new CommonServiceResponse<int>();
            try
            {
                var _ValidateMsg = ValidateDetachTestimonialToProfile(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.DetachTestimonialToProfile(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in detach testimonial from profile." };
            }
            return _Result;
        }

        /// <summary>
        /// Requires Filter.ProducerId, like the other testimonial lists.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<TestimonialViewModel>>> GetProducerTestimonialList(CommonPagingFilterRequest<TestimonialRequestViewModel> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetProducerTestimonialList function called.");
            var _Result = new CommonServiceResponse<CommonPagingResultContainer<List<TestimonialViewModel>>>();
            try
            {
                var _ValidateMsg = ValidateGetProducerTestimonialList(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.GetProducerTestimonialList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }
            return _Result;
        }

        /// <summary>
        /// Validation only requires a non-null Filter. Every field inside MyMusicFilterViewModel
        /// reaches the DAL unchecked.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<MyMusicSoundCloudViewModel>>> GetMyMusicSoundCloudTrackList(CommonPagingFilterRequest<MyMusicFilterViewModel> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetMyMusicSoundCloudTrackList function called.");
            var _Result = new CommonServiceResponse<CommonPagingResultContainer<List<MyMusicSoundCloudViewModel>>>();
            try
            {
                var _ValidateMsg = ValidateGetMyMusicSoundCloudTrackList(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.GetMyMusicSoundCloudTrackList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }
            return _Result;
        }

        /// <summary>
        /// Shares MyMusicFilterViewModel and the same Filter-only check with the track list, but
        /// returns MyMusicYouTubeViewModel items.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<MyMusicYouTubeViewModel>>> GetMyMusicYouTubeList(CommonPagingFilterRequest<MyMusicFilterViewModel> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetMyMusicYouTubeList function called.");
            var _Result = new CommonServiceResponse<CommonPagingResultContainer<List<MyMusicYouTubeViewModel>>>();
            try
            {
                var _ValidateMsg = ValidateGetMyMusicYouTubeList(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.GetMyMusicYouTubeList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }
            return _Result;
        }

        /// <summary>
        /// Returns the same item type as GetMyMusicSoundCloudTrackList, but the DAL selects media
        /// shared with the caller.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<MyMusicSoundCloudViewModel>>> GetTrackSharedWithMeList(CommonPagingFilterRequest<MyMusicFilterViewModel> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetTrackSharedWithMeList function called.");
            var _Result = new CommonServiceResponse<CommonPagingResultContainer<List<MyMusicSoundCloudViewModel>>>();
            try
            {
                var _ValidateMsg = ValidateGetTrackSharedWithMeList(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.GetTrackSharedWithMeList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }
            return _Result;
        }

        /// <summary>
        /// Video counterpart of GetTrackSharedWithMeList, with the same Filter-only check.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<MyMusicYouTubeViewModel>>> GetVideoSharedWithMeList(CommonPagingFilterRequest<MyMusicFilterViewModel> _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetVideoSharedWithMeList function called.");
            var _Result = new CommonServiceResponse<CommonPagingResultContainer<List<MyMusicYouTubeViewModel>>>();
            try
            {
                var _ValidateMsg = ValidateGetVideoSharedWithMeList(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.GetVideoSharedWithMeList(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }
            return _Result;
        }

        /// <summary>
        /// The request is not a paging request, yet the DAL returns a paging container. Only
        /// MediaId is checked here, not MediaType or ShareWithId.
        /// </summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<SharedMediaMemberViewModel>>> GetMemberListMediaSharedWith(ShareMediaRequestViewModel _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetMemberListMediaSharedWith function called.");
            var _Result = new CommonServiceResponse<CommonPagingResultContainer<List<SharedMediaMemberViewModel>>>();
            try
            {
                var _ValidateMsg = ValidateGetMemberListMediaSharedWith(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.GetMemberListMediaSharedWith(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }
            return _Result;
        }

        /// <summary>
        /// Validation rejects the whole request if any listed recipient id is 0, so nothing reaches
        /// the DAL for a partly bad list.
        /// </summary>
        public CommonServiceResponse<bool> ShareMediaWithMember(MultipleSharedMediaRequestViewModel _Request, Int64 UserId, string IPAddress)
        {
            logger.Info("Business Logic engine: ShareMediaWithMember function called.");
            var _Result = new CommonServiceResponse<bool>();
            try
            {
                var _ValidateMsg = ValidateShareMediaWithMember(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }
                // Filled by the DAL through ref. A value of 0 means no push is sent. A push
                // failure leaves the DAL's result as it is, as in CreateTestimonial.
                Int64 SharedWithUserId = 0;
                _Result = _RecordDAL.ShareMediaWithMember(_Request, UserId, IPAddress, ref SharedWithUserId);
                if (SharedWithUserId > 0)
                {
                    // Exactly one SendNotification call is made, for the single id the DAL
                    // reports, even when ShareWithId lists several users.
                    MobileNotification.SendNotification(SharedWithUserId, (int)PushNotificationEnums.Upload_Track_Now_Available);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in sharing media." };
            }
            return _Result;
        }

        /// <summary>
        /// The request must name the recipient, the media and a MediaType of 1 or 2 before the DAL
        /// removes the sharing.
        /// </summary>
        public CommonServiceResponse<bool> DeleteMemberFromSharing(ShareMediaRequestViewModel _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: DeleteMemberFromSharing function called.");
            var _Result = new CommonServiceResponse<bool>();
            try
            {
                var _ValidateMsg = ValidateDeleteMemberFromSharing(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.DeleteMemberFromSharing(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in deleting member from sharing media." };
            }
            return _Result;
        }

        /// <summary>
        /// Pass-through with no logging or try/catch, so DAL exceptions reach the caller.
        /// </summary>
        public CommonServiceResponse<List<MyMusicShareMasterViewModel>> GetShareMasterDetail(Int64 UserId)
        {
            return _RecordDAL.GetShareMasterDetail(UserId);
        }

        /// <summary>
        /// Type goes to the DAL unchecked here; unlike the shared-media validators, no 1-or-2 range
        /// is enforced on this path.
        /// </summary>
        public CommonServiceResponse<List<string>> GetMyMusicMediaId(int Type, Int64 UserId)
        {
            return _RecordDAL.GetMyMusicMediaId(Type, UserId);
        }

        /// <summary>
        /// Shares ValidateGetSharedMediaDetail with GetSharedVideoDetail, so this method accepts
        /// MediaType 1 or 2 alike.
        /// </summary>
        public CommonServiceResponse<MyMusicSoundCloudViewModel> GetSharedAudioDetail(ShareMediaRequestViewModel _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetSharedAudioDetail function called.");
            var _Result = new CommonServiceResponse<MyMusicSoundCloudViewModel>();
            try
            {
                var _ValidateMsg = ValidateGetSharedMediaDetail(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.GetSharedAudioDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }
            return _Result;
        }

        /// <summary>
        /// Same validation as GetSharedAudioDetail. Only the DAL call and the response type differ.
        /// </summary>
        public CommonServiceResponse<MyMusicYouTubeViewModel> GetSharedVideoDetail(ShareMediaRequestViewModel _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetSharedVideoDetail function called.");
            var _Result = new CommonServiceResponse<MyMusicYouTubeViewModel>();
            try
            {
                var _ValidateMsg = ValidateGetSharedMediaDetail(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.GetSharedVideoDetail(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }
            return _Result;
        }

        /// <summary>
        /// Only TestimonialId is required. ProducerId and other filter fields of the request are
        /// not checked on this path.
        /// </summary>
        public CommonServiceResponse<TestimonialViewModel> GetTestimonialDetail_Notification(TestimonialRequestViewModel _Request, Int64 UserId)
        {
            logger.Info("Business Logic engine: GetTestimonialDetail_Notification function called.");
            var _Result = new CommonServiceResponse<TestimonialViewModel>();
            try
            {
                var _ValidateMsg = ValidateGetTestimonialDetail_Notification(_Request);
                if (_ValidateMsg != string.Empty)
                {
                    _Result.Result = (int)ServiceResult.Failure;
                    _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Validation, ErrorText = _ValidateMsg };
                    return _Result;
                }

                _Result = _RecordDAL.GetTestimonialDetail_Notification(_Request, UserId);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                _Result.Result = (int)ServiceResult.Failure;
                _Result.Error_value = new CommonCustomError { ErrorCode = (int)ServiceResult.Exception, ErrorText = "Error in fetching data." };
            }
            return _Result;
        }

        #region BL validation
        /// <summary>
        /// Checks run in order and the first failure wins. For example, a request with an empty
        /// CompanyName and LocationId 0 reports only the name message.
        /// </summary>
        public string ValidateCreateProducerProfile(CreateUpdateProducerProfile _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (string.IsNullOrEmpty(_Request.CompanyName))
            {
                return "Name can not be blank.";
            }
            else if (_Request.LocationId == 0)
            {
                return "Location can not be blank.";
            }
            else if (_Request.ContactEmailId == 0 && _Request.ContactPhoneId == 0)
            {
                return "Please enter at least one between email and phone.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same rules as ValidateCreateProducerProfile, plus a non-zero ProducerId checked before
        /// everything else.
        /// </summary>
        public string ValidateUpdateProducerProfile(CreateUpdateProducerProfile _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.ProducerId == 0)
            {
                return "Id can not be blank.";
            }
            else if (string.IsNullOrEmpty(_Request.CompanyName))
            {
                return "Name can not be blank.";
            }
            else if (_Request.LocationId == 0)
            {
                return "Location can not be blank.";
            }
            else if (_Request.ContactEmailId == 0 && _Request.ContactPhoneId == 0)
            {
                return "Please enter at least one between email and phone.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Order sets which message a caller sees. A request with ServiceId 0, no title and
        /// ProducerId 0 gets the title message, not the producer one.
        /// </summary>
        public string ValidateCreateProducerService(ProducerServicesViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.ServiceId == 0 && string.IsNullOrEmpty(_Request.ServiceTitle))
            {
                return "Service title can not be blank.";
            }
            else if (_Request.ProducerId == 0)
            {
                return "Producer id can not be blank.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Unlike the create validator, ProducerId is not checked here; ProducerServiceId is
        /// required instead.
        /// </summary>
        public string ValidateUpdateProducerService(ProducerServicesViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.ProducerServiceId == 0)
            {
                return "Id can not be blank.";
            }
            else if (_Request.ServiceId == 0 && string.IsNullOrEmpty(_Request.ServiceTitle))
            {
                return "Service title can not be blank.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Convert.ToInt64 turns a null ModuleId into 0, so null is reported as blank. Input it
        /// cannot convert makes it throw, and the caller's catch then reports the Exception code,
        /// not Validation.
        /// </summary>
        public string ValidateDeleteProducerService(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same ModuleId rule as ValidateDeleteProducerService, applied to
        /// MakePublishUnPublishRequest.
        /// </summary>
        public string ValidateUpdateProducerServicePublishInfo(MakePublishUnPublishRequest _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The only validator here that changes its input. It writes a default Location into the
        /// caller's Filter object, and GetFindProducerList depends on that before calling the DAL.
        /// </summary>
        public string ValidateGetFindProducerList(CommonPagingFilterRequest<ProducerFilterViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.Filter == null)
            {
                return "Filter parameter is not initialized properly.";
            }
            else
            {
                if (_Request.Filter.Location == null)
                { _Request.Filter.Location = new GeoLocation(); }
                return string.Empty;
            }
        }

        /// <summary>
        /// Identical ModuleId rule to the delete and favourite validators.
        /// </summary>
        public string ValidateGetLastVisitProducerDetail(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// ProducerId is checked before the text, so a request missing both reports the producer
        /// message.
        /// </summary>
        public string ValidateCreateTestimonial(TestimonialViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.ProducerId == 0)
            {
                return "Producer id can not be blank.";
            }
            else if (string.IsNullOrEmpty(_Request.Testimonial))
            {
                return "Testimonial can not be blank.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Filter is null-checked before Filter.ProducerId is read, which keeps the third check
        /// from throwing.
        /// </summary>
        public string ValidateGetTestimonialNotAttachedToProfile(CommonPagingFilterRequest<TestimonialRequestViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.Filter == null)
            {
                return "Filter parameter is not initialized properly.";
            }
            else if (_Request.Filter.ProducerId == 0)
            {
                return "Producer id can not be blank.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same three ordered checks as ValidateGetTestimonialNotAttachedToProfile.
        /// </summary>
        public string ValidateGetTestimonialAttachedToProfile(CommonPagingFilterRequest<TestimonialRequestViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.Filter == null)
            {
                return "Filter parameter is not initialized properly.";
            }
            else if (_Request.Filter.ProducerId == 0)
            {
                return "Producer id can not be blank.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Both ids are required. For example, ProducerId 3 with TestimonialId 0 returns the
        /// testimonial message.
        /// </summary>
        public string ValidateAttachTestimonialToProfile(AddRemoveTestimonialFromProfileViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.ProducerId == 0)
            {
                return "Producer id can not be blank.";
            }
            else if (_Request.TestimonialId == 0)
            {
                return "Testimonial id can not be blank.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same checks and messages as ValidateAttachTestimonialToProfile.
        /// </summary>
        public string ValidateDeleteTestimonial(AddRemoveTestimonialFromProfileViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.ProducerId == 0)
            {
                return "Producer id can not be blank.";
            }
            else if (_Request.TestimonialId == 0)
            {
                return "Testimonial id can not be blank.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same checks and messages as the attach and delete validators.
        /// </summary>
        public string ValidateDetachTestimonialToProfile(AddRemoveTestimonialFromProfileViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.ProducerId == 0)
            {
                return "Producer id can not be blank.";
            }
            else if (_Request.TestimonialId == 0)
            {
                return "Testimonial id can not be blank.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Only the request and Filter presence are checked. Unlike the find-producer validator, no
        /// default Location is filled in.
        /// </summary>
        public string ValidateGetFavoriteProducerList(CommonPagingFilterRequest<ProducerFilterViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.Filter == null)
            {
                return "Filter parameter is not initialized properly.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same ModuleId rule as the other ModuleIdRequestModel validators.
        /// </summary>
        public string ValidateAddProducerToFavouriteList(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same ModuleId rule as ValidateAddProducerToFavouriteList.
        /// </summary>
        public string ValidateRemoveProducerFromFavouriteList(ModuleIdRequestModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (Convert.ToInt64(_Request.ModuleId) == 0)
            {
                return "ModuleId can not be blank.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same checks as the other testimonial-list validators.
        /// </summary>
        public string ValidateGetProducerTestimonialList(CommonPagingFilterRequest<TestimonialRequestViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.Filter == null)
            {
                return "Filter parameter is not initialized properly.";
            }
            else if (_Request.Filter.ProducerId == 0)
            {
                return "Producer id can not be blank.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The four MyMusic list validators apply the same two checks, to request and Filter.
        /// </summary>
        public string ValidateGetMyMusicSoundCloudTrackList(CommonPagingFilterRequest<MyMusicFilterViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.Filter == null)
            {
                return "Filter parameter is not initialized properly.";
            }
            else
            {
                return string.Empty;
            }
        }

        public string ValidateGetMyMusicYouTubeList(CommonPagingFilterRequest<MyMusicFilterViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.Filter == null)
            {
                return "Filter parameter is not initialized properly.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same two checks as the MyMusic list validators.
        /// </summary>
        public string ValidateGetTrackSharedWithMeList(CommonPagingFilterRequest<MyMusicFilterViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.Filter == null)
            {
                return "Filter parameter is not initialized properly.";
            }
            else
            {
                return string.Empty;
            }
        }

        public string ValidateGetVideoSharedWithMeList(CommonPagingFilterRequest<MyMusicFilterViewModel> _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.Filter == null)
            {
                return "Filter parameter is not initialized properly.";
            }
            else
            {
                return string.Empty;
            }
        }

        public string ValidateShareMediaWithMember(MultipleSharedMediaRequestViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            // A plain if rather than else if, but the branch above returns, so the chain behaves
            // the same.
            if (_Request.BandId == 0)
            {
                return "Band id can not be blank.";
            }
            else if (_Request.MediaId == 0)
            {
                return "Media id can not be blank.";
            }
            else if (_Request.MediaType == 0)
            {
                return "Media type can not be blank.";
            }
            else if (!Enumerable.Range(1, 2).Contains(_Request.MediaType))
            {
                return "Invalid media type.";
            }
            else if (_Request.ShareWithId == null)
            {
                return "Share with user id can not be blank.";
            }
            else if (_Request.ShareWithId.Count == 0)
            {
                return "Share with user id can not be blank.";
            }
            else
            {
                // Any single zero rejects the whole list. For [12, 0, 7] the method returns at the
                // 0, and 12 and 7 are never shared.
                foreach (long sharedUserId in _Request.ShareWithId)
                {
                    if (sharedUserId == 0)
                    {
                        return "Share with user id can not be blank.";
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// There is no separate zero check on MediaType, so MediaType 0 falls through to the range
        /// test and is reported as invalid.
        /// </summary>
        public string ValidateDeleteMemberFromSharing(ShareMediaRequestViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.ShareWithId == 0)
            {
                return "Shared with user id can not be blank.";
            }
            else if (_Request.MediaId == 0)
            {
                return "Media id can not be blank.";
            }
            else if (!Enumerable.Range(1, 2).Contains(_Request.MediaType))
            {
                return "Invalid media type.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Only MediaId is required here. MediaType and ShareWithId are not checked for the
        /// member-list query.
        /// </summary>
        public string ValidateGetMemberListMediaSharedWith(ShareMediaRequestViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.MediaId == 0)
            {
                return "Media id can not be blank.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Used by both shared-detail methods. It checks that MediaType is 1 or 2, but not which of
        /// the two suits the calling method.
        /// </summary>
        public string ValidateGetSharedMediaDetail(ShareMediaRequestViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.MediaId == 0)
            {
                return "Media id can not be blank.";
            }
            else if (!Enumerable.Range(1, 2).Contains(_Request.MediaType))
            {
                return "Invalid media type.";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Only TestimonialId is checked. ProducerId, which the testimonial-list validators
        /// require, is not required here.
        /// </summary>
        public string ValidateGetTestimonialDetail_Notification(TestimonialRequestViewModel _Request)
        {
            if (_Request == null)
            {
                return "Request parameter is not initialized properly.";
            }
            else if (_Request.TestimonialId == 0)
            {
                return "Testimonial id can not be blank.";
            }
            else
            {
                return string.Empty;
            }
        }

        #endregion BL validation
    }
}
