/*
 * Tests the patronage layer: artist profiles built on a caller's band, their publishing, feature
 * and media settings, following, message windows, donation plans, paid subscriptions and band
 * membership requests. The helpers chain the steps the layer needs. A band comes from BandBL, a
 * profile is created on it, and plans are added to that profile, with each returned id passed to
 * the next step. Most tests pair an owner with another user to show that calls by a non-owner
 * return 0 or an error and leave the stored profile unchanged. Subscription rows are read back
 * through DbHelper because the service answers only with an encrypted payment link.
 */
using PrivoRo.BusinessLayer.Band;
using PrivoRo.BusinessLayer.Patronage;
using PrivoRo.DataAccessLayer;
using PrivoRo.Models.Band;
using PrivoRo.Models.Common;
using PrivoRo.Models.Discuss;
using PrivoRo.Models.Media;
using PrivoRo.Models.Patronage;
using PrivoRo.Utilities;
using System.Linq;
using Xunit;

namespace PrivoRo.Tests
{
    public class PatronageBLTests
    {
        private readonly PatronageBL _PatronageBL = new PatronageBL();

        private static long AddBand(long UserId, string Title)
        {
            return new BandBL().AddBandDetail(new BandDetailViewModel() { CategoryId = 1, BandTitle = Title, Description = "Loud" }, UserId, "ip").Result_value;
        }

        /// <summary>A new band of the owner with its artist profile; returns the profile id.</summary>
        private long AddProfile(long Owner, string Title = "Artist")
        {
            return _PatronageBL.CreateUpdateArtistProfile(new CreateArtistProfileViewModel() { BandId = AddBand(Owner, Title), Description = "About" }, Owner).Result_value.ArtistProfileId;
        }

        private static MakePublishUnPublishRequest Publish(long ModuleId)
        {
            // The same request shape serves both the publish toggle and profile deletion, each
            // keyed by ModuleId.
            return new MakePublishUnPublishRequest() { ModuleId = ModuleId };
        }

        private static CommonPagingFilterRequest<T> Paged<T>(T Filter)
        {
            // Builds a first-page request. The message window list rejects a request without
            // PageIndex, while the recent artist list accepts one.
            return new CommonPagingFilterRequest<T>() { PageIndex = 1, Filter = Filter };
        }

        private static ModuleIdRequestModel Id(long ModuleId)
        {
            return new ModuleIdRequestModel() { ModuleId = ModuleId };
        }

        private ArtistProfileViewModel Detail(long ArtistProfileId, long UserId)
        {
            // Reads the profile as UserId sees it. In the follow test, this read is what puts the
            // profile among that user's recent artists.
            return _PatronageBL.GetArtistProfileDetail(Id(ArtistProfileId), UserId).Result_value;
        }

        private long AddPlan(long ArtistProfileId, long Owner, float LutePerMonth = 125)
        {
            DonationPlanViewModel _Plan = new DonationPlanViewModel() { ArtistProfileId = ArtistProfileId, Title = "Gold", Description = "Thanks", MinMonthSupport = 3, LutePerMonth = LutePerMonth };
            // The call returns the profile's whole plan list, and the new plan is taken as its
            // last entry.
            return _PatronageBL.CreateEditDonationDetail(_Plan, Owner).Result_value.Last().DonationPlanId;
        }

        [Fact]
        public void ArtistProfileOfMyBandIsCreatedUpdatedPublishedSetAndDeleted()
        {
            long _Owner = TestData.NewUserId();
            long _BandId = AddBand(_Owner, "The Profiled");
            // Before any profile exists, the band is listed with ArtistProfileId 0; a null filter
            // is accepted.
            Assert.Equal(0, _PatronageBL.PatronageMyBandList(null, _Owner).Result_value.Single().ArtistProfileId);

            ArtistProfileViewModel _Profile = _PatronageBL.CreateUpdateArtistProfile(new CreateArtistProfileViewModel() { BandId = _BandId, Description = "First" }, _Owner).Result_value;
            ArtistProfileViewModel _Again = _PatronageBL.CreateUpdateArtistProfile(new CreateArtistProfileViewModel() { BandId = _BandId, Description = "Second" }, _Owner).Result_value;
            // A second create for the same band updates the existing profile instead of adding
            // another.
            Assert.Equal(_Profile.ArtistProfileId, _Again.ArtistProfileId);
            // A profile starts unpublished with donations enabled, and its owner counts as a
            // member.
            Assert.Equal(("The Profiled", "Second", false, true, true), (_Again.BandTitle, _Again.Description, _Again.IsPublished, _Again.DonationEnabled, _Again.IsMember));
            Assert.Equal(_Profile.ArtistProfileId, _PatronageBL.PatronageMyBandList(null, _Owner).Result_value.Single().ArtistProfileId);

            // Publishing is a toggle. This call sets IsPublished, and the same call further down
            // clears it and removes the profile from the find list.
            Assert.Equal(1, _PatronageBL.PublishUnPublishPatronageBand(Publish(_Profile.ArtistProfileId), _Owner).Result);
            // The settings call sets every flag from the request. Only MessageEnabled is sent, so
            // DonationEnabled and MemberRequestEnabled read false afterwards.
            Assert.Equal(1, _PatronageBL.ArtistProfileFeaturesSettings(new ArtistProfileFeatureSettings() { ArtistProfileId = _Profile.ArtistProfileId, MessageEnabled = true }, _Owner).Result);
            // Media type 2 sets BannerURL and type 1 sets ImageURL.
            Assert.Equal(1, _PatronageBL.ArtistProfileMediaUpdate(_Profile.ArtistProfileId, 2, new UploadMediaResult() { Result = true, MediaURL = "banner.png" }, _Owner).Result);
            Assert.Equal(1, _PatronageBL.ArtistProfileMediaUpdate(_Profile.ArtistProfileId, 1, new UploadMediaResult() { Result = true, MediaURL = "face.png" }, _Owner).Result);
            // A stranger sees the published profile with both URLs and is not a member.
            ArtistProfileViewModel _Shown = Detail(_Profile.ArtistProfileId, TestData.NewUserId());
            Assert.Equal((true, false, true, false, "face.png", "banner.png", false), (_Shown.IsPublished, _Shown.DonationEnabled, _Shown.MessageEnabled, _Shown.MemberRequestEnabled, _Shown.ImageURL, _Shown.BannerURL, _Shown.IsMember));
            Assert.Contains(_Profile.ArtistProfileId, _PatronageBL.GetFindArtistList(Paged(Id(0)), _Owner).Result_value.SearchResult.Select(a => a.ArtistProfileId));

            Assert.Equal(1, _PatronageBL.PublishUnPublishPatronageBand(Publish(_Profile.ArtistProfileId), _Owner).Result);
            Assert.DoesNotContain(_Profile.ArtistProfileId, _PatronageBL.GetFindArtistList(Paged(Id(0)), _Owner).Result_value.SearchResult.Select(a => a.ArtistProfileId));
            // Deletion answers 1 in Result_value, and afterwards the profile can no longer be
            // read.
            Assert.Equal(1, _PatronageBL.DeletePatronageBandProfile(Publish(_Profile.ArtistProfileId), _Owner).Result_value);
            Assert.Equal("Artist profile not found.", _PatronageBL.GetArtistProfileDetail(Id(_Profile.ArtistProfileId), _Owner).Error_value.ErrorText);
        }

        [Fact]
        public void AProfileOrBandThatIsNotTheCallersIsNotChanged()
        {
            long _Owner = TestData.NewUserId();
            long _Other = TestData.NewUserId();
            long _ArtistProfileId = AddProfile(_Owner);
            long _BandId = Detail(_ArtistProfileId, _Owner).BandId;

            // Another user cannot attach a profile to the owner's band, which reads as not found.
            // A null request gives error code 102.
            Assert.Equal("Band not found.", _PatronageBL.CreateUpdateArtistProfile(new CreateArtistProfileViewModel() { BandId = _BandId, Description = "Mine now" }, _Other).Error_value.ErrorText);
            Assert.Equal(102, _PatronageBL.CreateUpdateArtistProfile(null, _Other).Error_value.ErrorCode);
            // Publishing, settings, media and deletion by the other user each return 0. Media type
            // 3 is rejected even for the owner.
            Assert.Equal(0, _PatronageBL.PublishUnPublishPatronageBand(Publish(_ArtistProfileId), _Other).Result);
            Assert.Equal(0, _PatronageBL.ArtistProfileFeaturesSettings(new ArtistProfileFeatureSettings() { ArtistProfileId = _ArtistProfileId }, _Other).Result);
            Assert.Equal(0, _PatronageBL.ArtistProfileMediaUpdate(_ArtistProfileId, 1, new UploadMediaResult() { MediaURL = "x.png" }, _Other).Result);
            Assert.Equal("Media type is not valid.", _PatronageBL.ArtistProfileMediaUpdate(_ArtistProfileId, 3, new UploadMediaResult() { MediaURL = "x.png" }, _Owner).Error_value.ErrorText);
            Assert.Equal(0, _PatronageBL.DeletePatronageBandProfile(Publish(_ArtistProfileId), _Other).Result);

            // Reading the profile back proves nothing changed: the original description, still
            // unpublished, donations still enabled, and no image.
            ArtistProfileViewModel _Profile = Detail(_ArtistProfileId, _Other);
            Assert.Equal(("About", false, true, null), (_Profile.Description, _Profile.IsPublished, _Profile.DonationEnabled, _Profile.ImageURL));
        }

        [Fact]
        public void FollowTogglesReloadTheProfileAndFillMyAndRecentArtists()
        {
            long _Fan = TestData.NewUserId();
            long _ArtistProfileId = AddProfile(TestData.NewUserId());
            ArtistFollowUnFollowViewModel _Follow = new ArtistFollowUnFollowViewModel() { ArtistProfileId = _ArtistProfileId };

            // The same request toggles the follow. The reloaded profile reports IsFollowing, and
            // My Artists mirrors the current state.
            Assert.True(_PatronageBL.ArtistFollowUnFollow(_Follow, _Fan).Result_value.IsFollowing);
            Assert.Equal(_ArtistProfileId, _PatronageBL.GetMyArtistList(Paged(Id(0)), _Fan).Result_value.SearchResult.Single().ArtistProfileId);
            Assert.False(_PatronageBL.ArtistFollowUnFollow(_Follow, _Fan).Result_value.IsFollowing);
            Assert.Empty(_PatronageBL.GetMyArtistList(Paged(Id(0)), _Fan).Result_value.SearchResult);

            long _Seen = AddProfile(TestData.NewUserId());
            Detail(_Seen, _Fan);
            // The recent list has the viewed profile first and the followed one after it, even
            // though that one was unfollowed. This request has no PageIndex.
            Assert.Equal(new[] { _Seen, _ArtistProfileId }, _PatronageBL.GetRecentArtistList(new CommonPagingFilterRequest<long>(), _Fan).Result_value.SearchResult.Select(a => a.ArtistProfileId));

            // Profile id -1 gives Result 0 along with the not found text.
            CommonServiceResponse<ArtistProfileViewModel> _Missing = _PatronageBL.ArtistFollowUnFollow(new ArtistFollowUnFollowViewModel() { ArtistProfileId = -1 }, _Fan);
            Assert.Equal((0, "Artist profile not found."), (_Missing.Result, _Missing.Error_value.ErrorText));
        }

        [Fact]
        public void MessageWindowWithABandMemberIsOpenedOnceAndListedOnBothSides()
        {
            long _Artist = TestData.NewUserId("Mara");
            long _Fan = TestData.NewUserId("Ion");
            long _ArtistProfileId = AddProfile(_Artist, "Windowed");
            ArtistMessageWindowViewModel _Request = new ArtistMessageWindowViewModel() { ArtistProfileId = _ArtistProfileId, ArtistUserId = _Artist };

            long _WindowId = _PatronageBL.CreateMessageWindow(_Request, _Fan).Result_value;
            // A second request for the same pair returns the existing window id instead of opening
            // another.
            Assert.Equal(_WindowId, _PatronageBL.CreateMessageWindow(_Request, _Fan).Result_value);
            AdvancedTopicViewModel _FanSide = _PatronageBL.GetUserMessageWindowList(Paged(Id(0)), _Fan).Result_value.SearchResult.Single();
            AdvancedTopicViewModel _ArtistSide = _PatronageBL.GetUserMessageWindowList(Paged(Id(0)), _Artist).Result_value.SearchResult.Single();
            // Each side's entry shows the other party. The fan sees the artist's user and the band
            // title as Title, and the artist sees the fan.
            Assert.Equal((_WindowId, "Windowed", _Artist, "Mara"), (_FanSide.TopicId, _FanSide.Title, _FanSide.UserId, _FanSide.FirstName));
            Assert.Equal((_WindowId, _Fan, "Ion"), (_ArtistSide.TopicId, _ArtistSide.UserId, _ArtistSide.FirstName));

            // Giving a user who does not own the profile as the artist fails with this text.
            Assert.Equal("Artist not found.", _PatronageBL.CreateMessageWindow(new ArtistMessageWindowViewModel() { ArtistProfileId = _ArtistProfileId, ArtistUserId = _Fan }, _Fan).Error_value.ErrorText);
            Assert.Equal("Page index can not be blank.", _PatronageBL.GetUserMessageWindowList(new CommonPagingFilterRequest<ModuleIdRequestModel>(), _Fan).Error_value.ErrorText);
        }

        [Fact]
        public void DonationPlanAmountIsLuteOverTenAndOnlyItsArtistEditsOrDeletesIt()
        {
            long _Owner = TestData.NewUserId();
            long _Other = TestData.NewUserId();
            long _ArtistProfileId = AddProfile(_Owner);
            long _PlanId = AddPlan(_ArtistProfileId, _Owner);
            // AmountPerMonth is LutePerMonth divided by ten, so 125 gives 12.5.
            Assert.Equal(12.5f, Detail(_ArtistProfileId, _Other).DonationPlans.Single().AmountPerMonth);

            DonationPlanViewModel _Edit = new DonationPlanViewModel() { DonationPlanId = _PlanId, ArtistProfileId = _ArtistProfileId, Title = "Silver", Description = "Thanks", MinMonthSupport = 1, LutePerMonth = 33.33f };
            DonationPlanViewModel _Edited = _PatronageBL.CreateEditDonationDetail(_Edit, _Owner).Result_value.Single();
            // Editing keeps the plan id; 33.33 / 10 = 3.333 is expected as 3.33.
            Assert.Equal((_PlanId, "Silver", 3.33f), (_Edited.DonationPlanId, _Edited.Title, _Edited.AmountPerMonth));
            // Another user's edit fails on the plan when a plan id is given, and on the profile
            // when the id is 0 and a new plan would be created.
            Assert.Equal("Donation plan not found.", _PatronageBL.CreateEditDonationDetail(_Edit, _Other).Error_value.ErrorText);
            _Edit.DonationPlanId = 0;
            Assert.Equal("Artist profile not found.", _PatronageBL.CreateEditDonationDetail(_Edit, _Other).Error_value.ErrorText);

            // A non-owner cannot delete the plan, and the plan is still listed afterwards.
            Assert.Equal("Donation plan not found.", _PatronageBL.DeleteDonationPlanDetail(Id(_PlanId), _Other).Error_value.ErrorText);
            Assert.Equal(_PlanId, Detail(_ArtistProfileId, _Owner).DonationPlans.Single().DonationPlanId);
            // Deletion answers with the profile's remaining plans, which is empty here.
            Assert.Empty(_PatronageBL.DeleteDonationPlanDetail(Id(_PlanId), _Owner).Result_value);
            Assert.Empty(Detail(_ArtistProfileId, _Owner).DonationPlans);
            // A LutePerMonth left at 0 is rejected because it is below the minimum of 1.
            Assert.Equal("Lute per month support should be at least 1.", _PatronageBL.CreateEditDonationDetail(new DonationPlanViewModel() { ArtistProfileId = 1, Title = "t", Description = "d", MinMonthSupport = 1 }, _Owner).Error_value.ErrorText);
        }

        [Fact]
        public void SubscriptionIsStoredPendingAndItsLinkDecryptsToTheCodeAndTheUser()
        {
            long _Owner = TestData.NewUserId();
            long _Patron = TestData.NewUserId("Dana");
            long _ArtistProfileId = AddProfile(_Owner);
            long _PlanId = AddPlan(_ArtistProfileId, _Owner);

            // The subscription result is a payment link. Its tail decrypts to the booking code and
            // the patron id joined by an underscore.
            CommonServiceResponse<string> _Response = _PatronageBL.AddDonationSubscription(new BookArtistDonationViewModel() { Module = CMModules.Band, ModuleId = _PlanId, StartDate = 100, EndDate = 200 }, _Patron);
            const string Prefix = "https://payment.portal.example/PaymentGateway/Index/";
            Assert.StartsWith(Prefix, _Response.Result_value);
            string[] _Parts = GenerateCryptograhy.Decrypt(_Response.Result_value.Substring(Prefix.Length)).Split('_');
            Assert.Equal(_Patron.ToString(), _Parts[1]);
            PatronViewModel _Stored = DbHelper.Single<PatronViewModel>("SELECT UserId, DonationPlanId, StartDate, EndDate, Status FROM DonationSubscription WHERE BookingCode = @p0 AND ArtistProfileId = @p1", _Parts[0], _ArtistProfileId);
            // The stored row keeps the plan and the period exactly as sent, with Status 1 marking
            // it as pending.
            Assert.Equal((_Patron, _PlanId, 100L, 200L, 1), (_Stored.UserId, _Stored.DonationPlanId, _Stored.StartDate, _Stored.EndDate, _Stored.Status));

            // Only the profile owner sees its patrons. The patron asking for the same profile gets
            // an empty list, not an error.
            PatronViewModel _Patronage = _PatronageBL.GetPatronList(Paged(Id(_ArtistProfileId)), _Owner).Result_value.SearchResult.Single();
            Assert.Equal((_Patron, "Dana", _PlanId, "Gold", 1), (_Patronage.UserId, _Patronage.FirstName, _Patronage.DonationPlanId, _Patronage.Title, _Patronage.Status));
            Assert.Empty(_PatronageBL.GetPatronList(Paged(Id(_ArtistProfileId)), _Patron).Result_value.SearchResult);

            _PatronageBL.DeleteDonationPlanDetail(Id(_PlanId), _Owner);
            // Once its plan is deleted, the plan can no longer be subscribed to.
            Assert.Equal("Donation plan not found.", _PatronageBL.AddDonationSubscription(new BookArtistDonationViewModel() { ModuleId = _PlanId, StartDate = 100, EndDate = 200 }, _Patron).Error_value.ErrorText);
            Assert.Equal("Request parameter is not initialized properly.", _PatronageBL.AddDonationSubscription(null, _Patron).Error_value.ErrorText);
        }

        [Fact]
        public void JoinRequestIsAnsweredByTheBandOwnerAndAnAcceptedUserJoinsTheBand()
        {
            long _Owner = TestData.NewUserId();
            long _Player = TestData.NewUserId();
            long _Declined = TestData.NewUserId();
            long _ArtistProfileId = AddProfile(_Owner);
            ArtistBandMemberViewModel _Ask = new ArtistBandMemberViewModel() { ArtistId = _ArtistProfileId, Skills = "Drums", Description = "Steady", BandMemberSince = 100 };

            // The response is the reloaded profile, with MemberRequestStatus 1 for the new
            // request.
            Assert.Equal(1, _PatronageBL.SendBandMemberConnectRequest(_Ask, _Player).Result_value.MemberRequestStatus);
            Assert.Equal(1, _PatronageBL.SendBandMemberConnectRequest(_Ask, _Declined).Result);
            ArtistBandMemberViewModel _Accept = new ArtistBandMemberViewModel() { ArtistId = _ArtistProfileId, MemberUserId = _Player, IsAccepted = true };
            // A requester cannot accept their own request; the generic save error comes back and
            // no membership follows.
            Assert.Equal("Error in saving details.", _PatronageBL.SendResponseToMemberConnectRequest(_Accept, _Player).Error_value.ErrorText);
            Assert.False(Detail(_ArtistProfileId, _Player).IsMember);

            // The owner's acceptance makes the requester a member, with status 2.
            Assert.Equal(1, _PatronageBL.SendResponseToMemberConnectRequest(_Accept, _Owner).Result);
            Assert.Equal((true, 2), (Detail(_ArtistProfileId, _Player).IsMember, Detail(_ArtistProfileId, _Player).MemberRequestStatus));
            // Accepting an already accepted request again returns 0.
            Assert.Equal(0, _PatronageBL.SendResponseToMemberConnectRequest(_Accept, _Owner).Result);
            // Leaving IsAccepted false declines the request: status 3 and not a member.
            Assert.Equal(1, _PatronageBL.SendResponseToMemberConnectRequest(new ArtistBandMemberViewModel() { ArtistId = _ArtistProfileId, MemberUserId = _Declined }, _Owner).Result);
            Assert.Equal((false, 3), (Detail(_ArtistProfileId, _Declined).IsMember, Detail(_ArtistProfileId, _Declined).MemberRequestStatus));

            // Asking to join an unknown profile gives the generic save error.
            Assert.Equal("Error in saving details.", _PatronageBL.SendBandMemberConnectRequest(new ArtistBandMemberViewModel() { ArtistId = -1, Skills = "s", Description = "d", BandMemberSince = 1 }, _Player).Error_value.ErrorText);
        }
    }
}
