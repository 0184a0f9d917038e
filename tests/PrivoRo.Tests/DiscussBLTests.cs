/*
 * Checks DiscussBL topics and comments against the database: who may see, edit, publish, like and
 * delete a topic; the lists of found, own and commented topics; comment paging; and the push a
 * comment sends to the topic's author. Each test makes fresh users with TestData.NewUserId and its
 * own topics through NewTopic, then reads the results back through the same business class. Pushes
 * are checked by registering a device for the author through UserBL and reading the push.txt
 * outbox lines that start with that device id and a tab.
 */
using PrivoRo.BusinessLayer.Discuss;
using PrivoRo.BusinessLayer.User;
using PrivoRo.Models.Common;
using PrivoRo.Models.DeviceInfo;
using PrivoRo.Models.Discuss;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PrivoRo.Tests
{
    public class DiscussBLTests
    {
        private readonly DiscussBL _DiscussBL = new DiscussBL();

        private long NewTopic(long UserId, string Title)
        {
            return _DiscussBL.CreateTopic(new TopicViewModel() { Title = Title }, UserId, "127.0.0.1").Result_value;
        }

        private CommonServiceResponse<TopicCommentViewModel> Comment(long TopicId, long UserId, string Text)
        {
            // Always a text comment, written by UserId. The response carries the stored comment
            // together with the writer's first name.
            return _DiscussBL.CreateComment(new TopicCommentViewModel() { TopicId = TopicId, CommentType = CommentType.Text, CommentText = Text }, UserId, 120, "127.0.0.1");
        }

        private static CommonPagingFilterRequest<T> Page<T>(int PageIndex, T Filter)
        {
            return new CommonPagingFilterRequest<T>() { PageIndex = PageIndex, Filter = Filter };
        }

        private static CommonPagingFilterRequest<TopicCommentsRequestViewModel> Comments(int PageIndex, long TopicId, long CommentId)
        {
            // CommentId is the paging anchor: the newest comment id the client already holds, or 0
            // for a first page, as the paging test uses it.
            return Page(PageIndex, new TopicCommentsRequestViewModel() { TopicId = TopicId, CommentId = CommentId });
        }

        private static long[] TopicIds(CommonServiceResponse<CommonPagingResultContainer<List<AdvancedTopicViewModel>>> _Response)
        {
            return _Response.Result_value.SearchResult.Select(t => t.TopicId).ToArray();
        }

        private static long[] CommentIds(CommonServiceResponse<CommonPagingResultContainer<List<TopicCommentViewModel>>> _Response)
        {
            return _Response.Result_value.SearchResult.Select(c => c.CommentId).ToArray();
        }

        private static string[] PushesTo(string DeviceId)
        {
            // Outbox lines are tab separated with the device id first; the prefix keeps out pushes
            // meant for other users' devices.
            return TestData.OutboxLines("push.txt").Where(l => l.StartsWith(DeviceId + "\t")).ToArray();
        }

        private static string RegisterDevice(long UserId)
        {
            // The device id contains the user id, so each test's author has a device of their own
            // to filter pushes by.
            string _DeviceId = "discuss-" + UserId;
            Assert.Equal(1, new UserBL().UpdateDeviceInfo(new DeviceInfoViewModel() { DeviceId = _DeviceId, DeviceType = DeviceType.Android }, UserId).Result);
            return _DeviceId;
        }

        [Fact]
        public void OthersBrowsePublishedTopicsAndTheAuthorAlsoSeesUnpublishedOnes()
        {
            long _Author = TestData.NewUserId("Mara");
            long _Reader = TestData.NewUserId();
            string _Title = "Jazz " + Guid.NewGuid().ToString("N");
            long _Shown = NewTopic(_Author, _Title);
            long _Hidden = NewTopic(_Author, "Draft");
            // New topics start published; this single call flips the draft to unpublished.
            Assert.Equal(1, _DiscussBL.MakeTopicPublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _Hidden }, _Author).Result);

            AdvancedTopicViewModel _Detail = _DiscussBL.GetLastVisitTopicDetail(new ModuleIdRequestModel() { ModuleId = _Shown }, _Reader).Result_value;
            Assert.Equal(_Title, _Detail.Title);
            Assert.Equal(_Author, _Detail.UserId);
            Assert.Equal("Mara", _Detail.FirstName);
            // A reader gets Result 0 for an unpublished topic, while its author still gets it.
            Assert.Equal(0, _DiscussBL.GetLastVisitTopicDetail(new ModuleIdRequestModel() { ModuleId = _Hidden }, _Reader).Result);
            Assert.Equal(1, _DiscussBL.GetLastVisitTopicDetail(new ModuleIdRequestModel() { ModuleId = _Hidden }, _Author).Result);

            // Filter 0 lists published topics. The new shown topic is expected first, and the
            // later draft is left out.
            long[] _Found = TopicIds(_DiscussBL.GetFindTopicList(Page(1, 0), _Reader));
            Assert.Equal(_Shown, _Found[0]);
            Assert.DoesNotContain(_Hidden, _Found);
            Assert.Equal(new[] { _Shown }, TopicIds(_DiscussBL.GetSearchFindTopicList(Page(1, new ModuleIdRequestModel() { ModuleId = _Shown }), _Reader)));
            // Search leaves out an unpublished topic even for its own author.
            Assert.Empty(TopicIds(_DiscussBL.GetSearchFindTopicList(Page(1, new ModuleIdRequestModel() { ModuleId = _Hidden }), _Author)));

            // A reader asking for the author's topics by ModuleId sees only published ones. With a
            // null filter, callers get their own topics, draft included, newest first.
            Assert.Equal(new[] { _Shown }, TopicIds(_DiscussBL.GetUserTopicList(Page(1, new ModuleIdRequestModel() { ModuleId = _Author }), _Reader)));
            Assert.Equal(new[] { _Hidden, _Shown }, TopicIds(_DiscussBL.GetUserTopicList(Page<ModuleIdRequestModel>(1, null), _Author)));
            // The redeem beat list of the caller's own topics holds only published ones.
            Assert.Equal(new[] { _Shown }, TopicIds(_DiscussBL.GetUserTopicList_RedeemBeat(Page<ModuleIdRequestModel>(1, null), _Author)));
            Assert.Equal("Page index can not be blank.", _DiscussBL.GetUserTopicList_RedeemBeat(Page<ModuleIdRequestModel>(0, null), _Author).Error_value.ErrorText);
        }

        [Fact]
        public void MyThreadsAreTheTopicsIWroteOrCommentedOnSearchedByTitle()
        {
            long _Me = TestData.NewUserId();
            long _Other = TestData.NewUserId();
            string _Tag = Guid.NewGuid().ToString("N");
            long _Mine = NewTopic(_Me, "Mine " + _Tag);
            long _Theirs = NewTopic(_Other, "Theirs " + _Tag);
            // A third topic with the same tag that the caller neither wrote nor commented on, so
            // the thread lists can show it is left out.
            NewTopic(_Other, "Untouched " + _Tag);
            Assert.Equal(1, Comment(_Theirs, _Me, "Me too").Result);

            // My threads are the topics the caller wrote or commented on; the commented topic
            // comes before the caller's own.
            Assert.Equal(new[] { _Theirs, _Mine }, TopicIds(_DiscussBL.GetMyThreadList(Page(1, 0), _Me)));
            // Lower-case search text still matches the title starting "Theirs", and the tag limits
            // the match to this test's topics.
            Assert.Equal(new[] { _Theirs }, TopicIds(_DiscussBL.GetSearchMyThreadList(Page(1, "theirs " + _Tag), _Me)));
            Assert.Equal("Search text can not be blank.", _DiscussBL.GetSearchMyThreadList(Page(1, string.Empty), _Me).Error_value.ErrorText);
        }

        [Fact]
        public void OnlyTheAuthorEditsPublishesAndDeletesATopicWhichAnyoneLikesOnce()
        {
            long _Author = TestData.NewUserId();
            long _Other = TestData.NewUserId();
            long _TopicId = NewTopic(_Author, "Old");
            ModuleIdRequestModel _Topic = new ModuleIdRequestModel() { ModuleId = _TopicId };

            // An update by another user is not an error, just Result 0 with nothing changed, as
            // the later title "New" shows.
            Assert.Equal(0, _DiscussBL.UpdateTopic(new TopicViewModel() { TopicId = _TopicId, Title = "Taken" }, _Other).Result);
            Assert.Equal(1, _DiscussBL.UpdateTopic(new TopicViewModel() { TopicId = _TopicId, Title = "New" }, _Author).Result);
            Assert.Equal("Topic id can not be blank.", _DiscussBL.UpdateTopic(new TopicViewModel() { Title = "New" }, _Author).Error_value.ErrorText);
            // A like toggles per user and returns the like count: the other user likes (1), the
            // author likes (2), then the other user likes again and so unlikes (1).
            Assert.Equal(1, _DiscussBL.MakeTopicLikeUnlike(_Topic, _Other).Result_value);
            Assert.Equal(2, _DiscussBL.MakeTopicLikeUnlike(_Topic, _Author).Result_value);
            Assert.Equal(1, _DiscussBL.MakeTopicLikeUnlike(_Topic, _Other).Result_value);
            AdvancedTopicViewModel _Detail = _DiscussBL.GetLastVisitTopicDetail(_Topic, _Other).Result_value;
            Assert.Equal("New", _Detail.Title);
            Assert.Equal(1, _Detail.LikeCount);

            // A publish toggle by another user gives Result 0; the author's first call unpublishes
            // the topic.
            Assert.Equal(0, _DiscussBL.MakeTopicPublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _TopicId }, _Other).Result);
            Assert.Equal(1, _DiscussBL.MakeTopicPublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _TopicId }, _Author).Result);
            // Liking an unpublished topic fails with code 102 for a non-author; republishing makes
            // likes work again.
            Assert.Equal(102, _DiscussBL.MakeTopicLikeUnlike(_Topic, _Other).Error_value.ErrorCode);
            Assert.Equal(1, _DiscussBL.MakeTopicPublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _TopicId }, _Author).Result);
            Assert.Equal(1, _DiscussBL.MakeTopicLikeUnlike(_Topic, _Other).Result);

            // Only the author can delete. Once the topic is deleted, the detail returns Result 0,
            // and a second delete also returns 0.
            Assert.Equal(0, _DiscussBL.DeleteTopic(_Topic, _Other).Result);
            Assert.Equal(1, _DiscussBL.DeleteTopic(_Topic, _Author).Result);
            Assert.Equal(0, _DiscussBL.GetLastVisitTopicDetail(_Topic, _Author).Result);
            Assert.Equal(0, _DiscussBL.DeleteTopic(_Topic, _Author).Result);
        }

        [Fact]
        public void ACommentIsPushedToTheTopicsAuthorAndDeletedOnlyByItsWriter()
        {
            long _Author = TestData.NewUserId();
            long _Reader = TestData.NewUserId("Dan");
            string _DeviceId = RegisterDevice(_Author);
            long _TopicId = NewTopic(_Author, "Gigs");

            // The reader's comment sends exactly one push to the author's device, and that line is
            // expected to end with a tab and 3.
            TopicCommentViewModel _Comment = Comment(_TopicId, _Reader, "Nice").Result_value;
            Assert.Equal("Nice", _Comment.CommentText);
            Assert.Equal("Dan", _Comment.FirstName);
            Assert.EndsWith("\t3", Assert.Single(PushesTo(_DeviceId)));
            // The author's own reply sends no push, so the count stays at one.
            long _Reply = Comment(_TopicId, _Author, "Thanks").Result_value.CommentId;
            Assert.Single(PushesTo(_DeviceId));

            // Comments list newest first.
            Assert.Equal(new[] { _Reply, _Comment.CommentId }, CommentIds(_DiscussBL.GetTopicCommentList(Comments(1, _TopicId, 0), _Reader)));
            // Even the topic's author cannot delete someone else's comment; only its writer can.
            Assert.Equal(0, _DiscussBL.DeleteComment(new ModuleIdRequestModel() { ModuleId = _Comment.CommentId }, _Author).Result);
            Assert.Equal(1, _DiscussBL.DeleteComment(new ModuleIdRequestModel() { ModuleId = _Comment.CommentId }, _Reader).Result);
            Assert.Equal(new[] { _Reply }, CommentIds(_DiscussBL.GetTopicCommentList(Comments(1, _TopicId, 0), _Reader)));
        }

        [Fact]
        public void CommentPagesStayInPlaceWhileNewCommentsArrive()
        {
            long _UserId = TestData.NewUserId();
            long _TopicId = NewTopic(_UserId, "Busy");
            // Ids[0] is the oldest of the twelve comments and Ids[11] the newest.
            long[] _Ids = Enumerable.Range(0, 12).Select(i => Comment(_TopicId, _UserId, "c" + i).Result_value.CommentId).ToArray();

            // With anchor 0, page 1 holds the newest ten, Ids[11] down to Ids[2], and LatestCount
            // is 12.
            CommonServiceResponse<CommonPagingResultContainer<List<TopicCommentViewModel>>> _First = _DiscussBL.GetTopicCommentList(Comments(1, _TopicId, 0), _UserId);
            Assert.Equal(12, _First.Result_value.LatestCount);
            Assert.Equal(_Ids.Reverse().Take(10), CommentIds(_First));
            // A comment that arrives after the first page was read; it must not shift the pages
            // that follow.
            long _New = Comment(_TopicId, _UserId, "late").Result_value.CommentId;

            // Page 2 anchored at Ids[11], the newest comment the first page showed, counts from
            // that anchor, so it holds Ids[1] and Ids[0] despite the late comment.
            Assert.Equal(new[] { _Ids[1], _Ids[0] }, CommentIds(_DiscussBL.GetTopicCommentList(Comments(2, _TopicId, _Ids[11]), _UserId)));
            // The latest list returns only comments newer than the anchor, here just the late one.
            Assert.Equal(new[] { _New }, CommentIds(_DiscussBL.GetTopicLatestCommentList(Comments(0, _TopicId, _Ids[11]), _UserId)));
            // For a notification the page ends at the anchor comment itself: anchored at Ids[5],
            // it holds Ids[5] down to Ids[0], six rows newest first.
            Assert.Equal(_Ids.Take(6).Reverse(), CommentIds(_DiscussBL.GetTopicCommentListForNotification(Comments(1, _TopicId, _Ids[5]), _UserId)));
        }

        [Fact]
        public void CommentListsNeedTheirCommentIdAndCommentsTheirContent()
        {
            long _UserId = TestData.NewUserId();
            long _TopicId = NewTopic(_UserId, "Rules");

            // From page 2 on, and on any page of the notification list, a comment id anchor is
            // required; the latest list needs the topic id.
            Assert.Equal("Comment id can no be blank.", _DiscussBL.GetTopicCommentList(Comments(2, _TopicId, 0), _UserId).Error_value.ErrorText);
            Assert.Equal("Comment id can no be blank.", _DiscussBL.GetTopicCommentListForNotification(Comments(1, _TopicId, 0), _UserId).Error_value.ErrorText);
            Assert.Equal("Topic id can not be blank.", _DiscussBL.GetTopicLatestCommentList(Comments(1, 0, 0), _UserId).Error_value.ErrorText);
            // Empty text is refused for a text comment.
            Assert.Equal("Comment can not be blank.", Comment(_TopicId, _UserId, string.Empty).Error_value.ErrorText);
            TopicCommentViewModel _Image = new TopicCommentViewModel() { TopicId = _TopicId, CommentType = CommentType.Image, CommentText = "look" };
            // An image comment needs a MediaURL; once it has one, it is stored with its Image
            // type.
            Assert.Equal("Media can not be blank.", _DiscussBL.CreateComment(_Image, _UserId, 0, "ip").Error_value.ErrorText);
            _Image.MediaURL = "http://media/1.png";
            Assert.Equal(CommentType.Image, _DiscussBL.CreateComment(_Image, _UserId, 0, "ip").Result_value.CommentType);
        }

        [Fact]
        public void NoCommentOrPushOnATopicTheCommenterCannotSee()
        {
            long _Author = TestData.NewUserId();
            long _Reader = TestData.NewUserId();
            string _DeviceId = RegisterDevice(_Author);
            long _TopicId = NewTopic(_Author, "Closed");
            // The topic is unpublished before anyone comments.
            Assert.Equal(1, _DiscussBL.MakeTopicPublishUnPublish(new MakePublishUnPublishRequest() { ModuleId = _TopicId }, _Author).Result);

            // A comment by someone else on an unpublished topic, and a comment on a topic id that
            // does not exist, both fail with code 102.
            Assert.Equal(102, Comment(_TopicId, _Reader, "Hello?").Error_value.ErrorCode);
            Assert.Equal(102, Comment(-1, _Reader, "Hello?").Error_value.ErrorCode);
            // The refused comments send no push and store nothing, as the empty comment list for
            // the author shows.
            Assert.Empty(PushesTo(_DeviceId));
            Assert.Empty(CommentIds(_DiscussBL.GetTopicCommentList(Comments(1, _TopicId, 0), _Author)));
        }
    }
}
