/*
 * Exercises RecordBL: producer profiles and their services, finding producers by distance,
 * favourites, testimonials with their push, and My Music lists of linked SoundCloud tracks and
 * YouTube videos shared inside a band. The helpers chain the setup. NewProducer creates a location
 * through UserBL, a profile at that location and a service with ServiceId 1, then publishes the
 * service through Publish. The tests show that other users see a producer only while it has a
 * published service. Link writes media rows straight into the database, and RegisterDevice gives a
 * user an Android device so that pushes appear in the outbox file the tests read.
 */
using PrivoRo.BusinessLayer.Band;
using PrivoRo.BusinessLayer.Record;
using PrivoRo.BusinessLayer.User;
using PrivoRo.DataAccessLayer;
using PrivoRo.Models.Band;
using PrivoRo.Models.Common;
using PrivoRo.Models.DeviceInfo;
using PrivoRo.Models.ManageLocation;
using PrivoRo.Models.Record;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PrivoRo.Tests
{
    public class RecordBLTests
    {
        /// <summary>
        /// One paging request with an empty filter, shared by the My Music calls; no test changes
        /// it.
        /// </summary>
        private static readonly CommonPagingFilterRequest<MyMusicFilterViewModel> MyMusic = Paged(new MyMusicFilterViewModel());
        private readonly RecordBL _RecordBL = new RecordBL();

        private static CommonPagingFilterRequest<T> Paged<T>(T Filter)
        {
            return new CommonPagingFilterRequest<T>() { PageIndex = 1, Filter = Filter };
        }

        private static ModuleIdRequestModel Id(long ModuleId)
        {
            return new ModuleIdRequestModel() { ModuleId = ModuleId };
        }

        private static long NewLocation(long UserId, double Latitude)
        {
            // City is "Town" followed by the latitude as text, so 70.0 gives "Town70", the city
            // asserted for the near producer. Longitude is always 60, so producers differ only by
            // latitude.
            return new UserBL().AddUserLocation(new UserLocationViewModel() { CountryName = "Romania", StateName = "Cluj", City = "Town" + Latitude, Street = "Main 1", Zip = "400001",
                Latitude = Latitude, Logitude = 60 }, UserId, "ip").Result_value;
        }

        private long Publish(long UserId, long ProducerServiceId)
        {
            // Publishing is a toggle, so this must be called once on an unpublished service; it
            // asserts Result 1.
            Assert.Equal(1, _RecordBL.UpdateProducerServicePublishInfo(new MakePublishUnPublishRequest() { ModuleId = ProducerServiceId }, UserId).Result);
            return ProducerServiceId;
        }

        /// <summary>The user's producer at a new address; with one published "Recording" service when Published.</summary>
        private long NewProducer(long UserId, double Latitude, bool Published = true)
        {
            long _ProducerId = _RecordBL.CreateProducerProfile(new CreateUpdateProducerProfile() { CompanyName = "Studio " + UserId, LocationId = NewLocation(UserId, Latitude) }, UserId).Result_value;
            long _ServiceId = _RecordBL.CreateProducerService(new ProducerServicesViewModel() { ProducerId = _ProducerId, ServiceId = 1 }, UserId, "ip").Result_value;
            if (Published)
            {
                Publish(UserId, _ServiceId);
            }
            return _ProducerId;
        }

        private static string RegisterDevice(long UserId)
        {
            // The device id is built from the user id so that its line in the shared push.txt can
            // be found by its prefix.
            string _DeviceId = "record-" + UserId;
            Assert.Equal(1, new UserBL().UpdateDeviceInfo(new DeviceInfoViewModel() { DeviceId = _DeviceId, DeviceType = DeviceType.Android }, UserId).Result);
            return _DeviceId;
        }

        [Fact]
        public void ProducersWithAPublishedServiceAreFoundNearestFirstAndShownWithTheirServices()
        {
            long _Viewer = TestData.NewUserId();
            // Latitudes are 70.0 for near, 70.5 for far and 70.1 for hidden; the search below is
            // made from 70.1.
            long _Near = NewProducer(TestData.NewUserId(), 70.0);
            long _Far = NewProducer(TestData.NewUserId(), 70.5);
            long _HiddenOwner = TestData.NewUserId();
            long _Hidden = NewProducer(_HiddenOwner, 70.1, false);

            // From latitude 70.1 the near producer is 0.1 away and the far one 0.4, so near comes
            // first. The hidden producer sits exactly at the search point but has no published
            // service.
            List<long> _Found = _RecordBL.GetFindProducerList(Paged(new ProducerFilterViewModel() { Location = new GeoLocation() { Latitude = 70.1, Longitude = 60 } }), _Viewer)
                .Result_value.SearchResult.Select(p => p.ProducerId).ToList();
            Assert.Equal(new[] { _Near, _Far }, _Found.Take(2));
            Assert.DoesNotContain(_Hidden, _Found);
            // Without a location the later-created producer comes first, so far comes before near.
            Assert.Equal(new[] { _Far, _Near }, _RecordBL.GetFindProducerList(Paged(new ProducerFilterViewModel()), _Viewer).Result_value.SearchResult.Take(2).Select(p => p.ProducerId));

            AdvancedProducerViewModel _Producer = _RecordBL.GetLastVisitProducerDetail(Id(_Near), _Viewer).Result_value;
            Assert.Equal(("Town70", "Recording"), (_Producer.City, _Producer.Services.Single().ServiceTitle));
            Assert.Equal("Producer not found.", _RecordBL.GetLastVisitProducerDetail(Id(_Hidden), _Viewer).Error_value.ErrorText);
            // Even the owner's own detail leaves out the unpublished service, so the list is
            // empty.
            Assert.Empty(_RecordBL.GetLastVisitProducerDetail(Id(_Hidden), _HiddenOwner).Result_value.Services);
            // The master service names, in their fixed order.
            Assert.Equal(new[] { "Recording", "Mixing", "Mastering", "Arrangement", "Beat making" }, _RecordBL.GetServiceMasterDetail(_Viewer).Result_value.Select(s => s.ServiceName));
        }

        [Fact]
        public void OwnProfileIsCreatedOnceWithOwnAddressAndContactsAndUpdated()
        {
            long _UserId = TestData.NewUserId();
            long _LocationId = NewLocation(_UserId, 10);
            // The email contact is inserted directly with ContactType 1 and attached to the
            // profile at update.
            long _EmailId = DbHelper.Scalar<long>("INSERT INTO UserContact (UserId, ContactType, EmailAddress, CreatedOn) VALUES (@p0, 1, 'studio@test.example', 0) RETURNING ContactId", _UserId);
            CreateUpdateProducerProfile _Profile = new CreateUpdateProducerProfile() { CompanyName = "Loud", LocationId = _LocationId };

            _Profile.ProducerId = _RecordBL.CreateProducerProfile(_Profile, _UserId).Result_value;
            Assert.Equal("Producer profile already exists.", _RecordBL.CreateProducerProfile(_Profile, _UserId).Error_value.ErrorText);
            // The same LocationId used by another user is refused, so the location must belong to
            // the caller.
            Assert.Equal("Location or contact not found.", _RecordBL.CreateProducerProfile(_Profile, TestData.NewUserId()).Error_value.ErrorText);

            _Profile.CompanyName = "Louder";
            _Profile.ContactEmailId = _EmailId;
            Assert.Equal(1, _RecordBL.UpdateProducerProfile(_Profile, _UserId).Result);
            ListServiceProducerViewModel _Own = _RecordBL.GetListServiceProducerDetail(_UserId).Result_value;
            Assert.Equal((_Profile.ProducerId, "Louder", _LocationId, _EmailId), (_Own.ProducerId, _Own.CompanyName, _Own.LocationId, _Own.ContactEmailId));
            // An update by another user gives Result 0.
            Assert.Equal(0, _RecordBL.UpdateProducerProfile(_Profile, TestData.NewUserId()).Result);
            // Putting the email contact's id in the phone field makes the update below give Result
            // 0.
            _Profile.ContactPhoneId = _EmailId;
            Assert.Equal(0, _RecordBL.UpdateProducerProfile(_Profile, _UserId).Result);
            Assert.Equal("Producer profile not found.", _RecordBL.GetListServiceProducerDetail(TestData.NewUserId()).Error_value.ErrorText);
        }

        [Fact]
        public void ServicesAreAddedEditedPublishedAndDeletedByTheOwnerOnly()
        {
            long _UserId = TestData.NewUserId();
            long _Other = TestData.NewUserId();
            long _ProducerId = NewProducer(_UserId, 20, false);
            // With a ServiceTitle and no ServiceId, the service carries its own title.
            long _OwnTitle = _RecordBL.CreateProducerService(new ProducerServicesViewModel() { ProducerId = _ProducerId, ServiceTitle = "Vocal coaching" }, _UserId, "ip").Result_value;

            Assert.Equal(1, _RecordBL.UpdateProducerService(new ProducerServicesViewModel() { ProducerServiceId = _OwnTitle, ServiceTitle = "Foley" }, _UserId).Result);
            Publish(_UserId, _OwnTitle);
            // The owner sees both services, published or not, with Recording first.
            Assert.Equal(new[] { ("Recording", false), ("Foley", true) }, _RecordBL.GetListServiceProducerDetail(_UserId).Result_value.Services.Select(s => (s.ServiceTitle, s.IsPublished)));
            // Others see only the published service.
            Assert.Equal("Foley", _RecordBL.GetLastVisitProducerDetail(Id(_ProducerId), _Other).Result_value.Services.Single().ServiceTitle);

            Assert.Equal(0, _RecordBL.UpdateProducerService(new ProducerServicesViewModel() { ProducerServiceId = _OwnTitle, ServiceId = 2 }, _Other).Result);
            Assert.Equal(0, _RecordBL.UpdateProducerServicePublishInfo(new MakePublishUnPublishRequest() { ModuleId = _OwnTitle }, _Other).Result);
            Assert.Equal(0, _RecordBL.DeleteProducerService(Id(_OwnTitle), _Other).Result);
            // A producer that belongs to another user and an unknown ServiceId of 99 both give the
            // same message.
            Assert.Equal("Producer or service not found.", _RecordBL.CreateProducerService(new ProducerServicesViewModel() { ProducerId = _ProducerId, ServiceId = 2 }, _Other, "ip").Error_value.ErrorText);
            Assert.Equal("Producer or service not found.", _RecordBL.CreateProducerService(new ProducerServicesViewModel() { ProducerId = _ProducerId, ServiceId = 99 }, _UserId, "ip").Error_value.ErrorText);

            Assert.Equal(1, _RecordBL.DeleteProducerService(Id(_OwnTitle), _UserId).Result);
            Assert.Equal("Recording", _RecordBL.GetListServiceProducerDetail(_UserId).Result_value.Services.Single().ServiceTitle);
            // With its only published service deleted, the producer is no longer found by others.
            Assert.Equal("Producer not found.", _RecordBL.GetLastVisitProducerDetail(Id(_ProducerId), _Other).Error_value.ErrorText);
        }

        [Fact]
        public void FavouriteProducersAreAddedOnceListedAndRemoved()
        {
            long _UserId = TestData.NewUserId();
            long _ProducerId = NewProducer(TestData.NewUserId(), 30);

            long _FavouriteId = _RecordBL.AddProducerToFavouriteList(Id(_ProducerId), _UserId, "ip").Result_value;
            // Adding the same producer again returns the first favourite id.
            Assert.Equal(_FavouriteId, _RecordBL.AddProducerToFavouriteList(Id(_ProducerId), _UserId, "ip").Result_value);
            Assert.Equal(_ProducerId, _RecordBL.GetFavoriteProducerList(Paged(new ProducerFilterViewModel()), _UserId).Result_value.SearchResult.Single().ProducerId);

            Assert.Equal(1, _RecordBL.RemoveProducerFromFavouriteList(Id(_ProducerId), _UserId, "ip").Result);
            // A second removal finds nothing and gives Result 0.
            Assert.Equal(0, _RecordBL.RemoveProducerFromFavouriteList(Id(_ProducerId), _UserId, "ip").Result);
            Assert.Empty(_RecordBL.GetFavoriteProducerList(Paged(new ProducerFilterViewModel()), _UserId).Result_value.SearchResult);
            // A producer without a published service cannot be made a favourite.
            Assert.Equal("Producer not found.", _RecordBL.AddProducerToFavouriteList(Id(NewProducer(TestData.NewUserId(), 30, false)), _UserId, "ip").Error_value.ErrorText);
        }

        [Fact]
        public void ATestimonialIsPushedToTheProducerWhoAttachesAndDetachesItAndTheWriterDeletesIt()
        {
            long _Owner = TestData.NewUserId();
            long _Writer = TestData.NewUserId();
            string _DeviceId = RegisterDevice(_Owner);
            long _ProducerId = NewProducer(_Owner, 40);
            CommonPagingFilterRequest<TestimonialRequestViewModel> _List = Paged(new TestimonialRequestViewModel() { ProducerId = _ProducerId });

            Assert.Equal(1, _RecordBL.CreateTestimonial(new TestimonialViewModel() { ProducerId = _ProducerId, Testimonial = "Great ears" }, _Writer, "ip").Result);
            // The single push line for the owner's device ends with the field 4.
            Assert.EndsWith("\t4", TestData.OutboxLines("push.txt").Single(l => l.StartsWith(_DeviceId + "\t")));
            // The new testimonial starts detached from the profile.
            TestimonialViewModel _Testimonial = _RecordBL.GetTestimonialNotAttachedToProfile(_List, _Owner).Result_value.SearchResult.Single();
            AddRemoveTestimonialFromProfileViewModel _Request = new AddRemoveTestimonialFromProfileViewModel() { ProducerId = _ProducerId, TestimonialId = _Testimonial.TestimonialId };
            Assert.Equal("Great ears", _RecordBL.GetTestimonialDetail_Notification(new TestimonialRequestViewModel() { TestimonialId = _Testimonial.TestimonialId }, _Owner).Result_value.Testimonial);

            // Only the producer's owner may attach; the writer gets Result 0.
            Assert.Equal(0, _RecordBL.AttachTestimonialToProfile(_Request, _Writer).Result);
            Assert.Equal(1, _RecordBL.AttachTestimonialToProfile(_Request, _Owner).Result_value);
            Assert.Empty(_RecordBL.GetTestimonialNotAttachedToProfile(_List, _Owner).Result_value.SearchResult);
            // The writer also sees the testimonial marked as attached.
            Assert.True(_RecordBL.GetTestimonialAttachedToProfile(_List, _Writer).Result_value.SearchResult.Single().IsAttached);
            Assert.Equal(1, _RecordBL.DetachTestimonialToProfile(_Request, _Owner).Result_value);
            Assert.Empty(_RecordBL.GetTestimonialAttachedToProfile(_List, _Owner).Result_value.SearchResult);
            // A detached testimonial still appears in the full list, with its writer as UserId.
            Assert.Equal(_Writer, _RecordBL.GetProducerTestimonialList(_List, _Owner).Result_value.SearchResult.Single().UserId);

            // A user who neither wrote the testimonial nor owns the producer cannot delete it; the
            // writer can.
            Assert.Equal(0, _RecordBL.DeleteTestimonial(_Request, TestData.NewUserId()).Result);
            Assert.Equal(1, _RecordBL.DeleteTestimonial(_Request, _Writer).Result_value);
            Assert.Equal(0, _RecordBL.GetProducerTestimonialList(_List, _Owner).Result_value.LatestCount);
            // A testimonial for a producer without a published service is refused.
            Assert.Equal("Producer not found.", _RecordBL.CreateTestimonial(new TestimonialViewModel() { ProducerId = NewProducer(TestData.NewUserId(), 40, false), Testimonial = "x" }, _Writer, "ip").Error_value.ErrorText);
        }

        private static long Link(string Table, long UserId, string LinkedId)
        {
            // The id column name is built from the table name, for example SoundCloudTrackId for
            // "SoundCloudTrack". The linked id is stored there with Module Band and ModuleId 1,
            // and RETURNING rowid gives the new row's id.
            return DbHelper.Scalar<long>("INSERT INTO " + Table + " (UserId, Module, ModuleId, " + Table + "Id, CreatedOn) VALUES (@p0, @p1, 1, @p2, 0) RETURNING rowid", UserId, CMModules.Band, LinkedId);
        }

        [Fact]
        public void MyMusicListsTheCallersLinkedTracksAndVideos()
        {
            long _UserId = TestData.NewUserId();
            // The user links two tracks and one video; another user links one video.
            long _TrackId = Link("SoundCloudTrack", _UserId, "sc-1");
            Link("SoundCloudTrack", _UserId, "sc-2");
            Link("YouTubeVideo", _UserId, "yt-1");
            Link("YouTubeVideo", TestData.NewUserId(), "yt-2");

            CommonPagingResultContainer<List<MyMusicSoundCloudViewModel>> _Tracks = _RecordBL.GetMyMusicSoundCloudTrackList(MyMusic, _UserId).Result_value;
            // LatestCount counts only the caller's two tracks.
            Assert.Equal((2, "sc-1", CMModules.Band), (_Tracks.LatestCount, _Tracks.SearchResult.Single(t => t.TrackId == _TrackId).SoundCloudTrackId, _Tracks.SearchResult[0].Module));
            Assert.Equal("yt-1", _RecordBL.GetMyMusicYouTubeList(MyMusic, _UserId).Result_value.SearchResult.Single().YouTubeVideoId);
            // Type 1 yields track ids and type 2 video ids; the tracks are sorted because their
            // order is not asserted.
            Assert.Equal(new[] { "sc-1", "sc-2" }, _RecordBL.GetMyMusicMediaId(1, _UserId).Result_value.OrderBy(i => i));
            Assert.Equal(new[] { "yt-1" }, _RecordBL.GetMyMusicMediaId(2, _UserId).Result_value);
        }

        [Fact]
        public void MediaIsSharedWithBandMembersWhoArePushedAndSeeIt()
        {
            long _Owner = TestData.NewUserId();
            long _First = TestData.NewUserId();
            long _Second = TestData.NewUserId();
            long _Outsider = TestData.NewUserId();
            long _BandId = new BandBL().AddBandDetail(new BandDetailViewModel() { CategoryId = 1, BandTitle = "Sharers" }, _Owner, "ip").Result_value;
            // Both members are inserted directly, while the band owner comes from AddBandDetail.
            DbHelper.Execute("INSERT INTO BandMember (BandId, UserId, CreatedOn) VALUES (@p0, @p1, 0), (@p0, @p2, 0)", _BandId, _First, _Second);
            string _DeviceId = RegisterDevice(_First);
            long _TrackId = Link("SoundCloudTrack", _Owner, "sc-shared");
            long _VideoId = Link("YouTubeVideo", _Owner, "yt-shared");
            MultipleSharedMediaRequestViewModel _Share = new MultipleSharedMediaRequestViewModel() { BandId = _BandId, MediaId = _TrackId, MediaType = 1, ShareWithId = new List<long>() { _First, _Second } };

            Assert.Equal(1, _RecordBL.ShareMediaWithMember(_Share, _Owner, "ip").Result);
            // The push line for the first member's device ends with the field 5.
            Assert.EndsWith("\t5", TestData.OutboxLines("push.txt").Single(l => l.StartsWith(_DeviceId + "\t")));
            Assert.Equal(_TrackId, _RecordBL.GetTrackSharedWithMeList(MyMusic, _Second).Result_value.SearchResult.Single().TrackId);
            ShareMediaRequestViewModel _Shared = new ShareMediaRequestViewModel() { MediaId = _TrackId, MediaType = 1, ShareWithId = _Second };
            // The first member can read the shared audio, though the request names the second
            // member as ShareWithId; an outsider gets "Media not found."
            Assert.Equal("sc-shared", _RecordBL.GetSharedAudioDetail(_Shared, _First).Result_value.SoundCloudTrackId);
            Assert.Equal("Media not found.", _RecordBL.GetSharedAudioDetail(_Shared, _Outsider).Error_value.ErrorText);
            // Members come back in the order they were shared with.
            Assert.Equal(new[] { _First, _Second }, _RecordBL.GetMemberListMediaSharedWith(_Shared, _Owner).Result_value.SearchResult.Select(m => m.UserId));

            // Only the media's owner can remove a member from sharing; the member's own call gives
            // Result 0.
            Assert.Equal(0, _RecordBL.DeleteMemberFromSharing(_Shared, _First).Result);
            // This removes the second member named in _Shared, whose list is then empty.
            Assert.Equal(1, _RecordBL.DeleteMemberFromSharing(_Shared, _Owner).Result);
            Assert.Empty(_RecordBL.GetTrackSharedWithMeList(MyMusic, _Second).Result_value.SearchResult);
            // A member cannot share the owner's media; it is reported as not found.
            Assert.Equal("Media not found.", _RecordBL.ShareMediaWithMember(_Share, _First, "ip").Error_value.ErrorText);

            _Share.MediaId = _VideoId;
            _Share.MediaType = 2;
            _Share.ShareWithId = new List<long>() { _Second, _Outsider };
            // A single non-member in the list refuses the whole share.
            Assert.Equal("Media is shared only with the members of your band.", _RecordBL.ShareMediaWithMember(_Share, _Owner, "ip").Error_value.ErrorText);
            _Share.ShareWithId.Remove(_Outsider);
            Assert.Equal(1, _RecordBL.ShareMediaWithMember(_Share, _Owner, "ip").Result);
            Assert.Equal(_VideoId, _RecordBL.GetVideoSharedWithMeList(MyMusic, _Second).Result_value.SearchResult.Single().VideoId);
            // The video detail works without a ShareWithId.
            Assert.Equal("yt-shared", _RecordBL.GetSharedVideoDetail(new ShareMediaRequestViewModel() { MediaId = _VideoId, MediaType = 2 }, _Second).Result_value.YouTubeVideoId);
            Assert.Equal(new[] { "Audio", "Video" }, _RecordBL.GetShareMasterDetail(_Owner).Result_value.Select(m => m.MediaTypeName));
        }

        [Fact]
        public void BadMediaTypesAndBlankMemberIdsAreRefusedBeforeTheDatabase()
        {
            long _UserId = TestData.NewUserId();
            // Both MediaType 3 and the 0 in ShareWithId are invalid.
            MultipleSharedMediaRequestViewModel _Share = new MultipleSharedMediaRequestViewModel() { BandId = 1, MediaId = 1, MediaType = 3, ShareWithId = new List<long>() { 5, 0 } };

            // The media type is checked before the member ids, since the 0 in the list is not
            // reported here.
            Assert.Equal("Invalid media type.", _RecordBL.ShareMediaWithMember(_Share, _UserId, "ip").Error_value.ErrorText);
            _Share.MediaType = 1;
            Assert.Equal("Share with user id can not be blank.", _RecordBL.ShareMediaWithMember(_Share, _UserId, "ip").Error_value.ErrorText);
            // Leaving ShareWithId unset counts as blank.
            Assert.Equal("Shared with user id can not be blank.", _RecordBL.DeleteMemberFromSharing(new ShareMediaRequestViewModel() { MediaId = 1, MediaType = 1 }, _UserId).Error_value.ErrorText);
        }
    }
}
