/*
 * Drives the learn business layer: teacher profiles, lessons and their series, student join
 * requests, tasks, private-lesson requests and the push notifications these send. The helpers
 * build on each other. Teacher makes a user with a profile. Lesson adds a lesson with one series,
 * reads the series id back and can publish both. Student joins that series and has the teacher
 * approve the join. Push checks register an Android device for a user, take the newest matching
 * Notification row through DbHelper, and look for a tab-separated line for it in the push.txt
 * outbox read through TestData. Raw SQL supplies the ids and counts the business layer does not
 * return.
 */
using PrivoRo.BusinessLayer.Learn;
using PrivoRo.BusinessLayer.User;
using PrivoRo.DataAccessLayer;
using PrivoRo.Models.Common;
using PrivoRo.Models.DeviceInfo;
using PrivoRo.Models.Learn;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Request = PrivoRo.Models.Common.SeriesRequest;

namespace PrivoRo.Tests
{
    public class LearnBLTests
    {
        private readonly LearnBL _BL = new LearnBL();

        private static CommonPagingFilterRequest<T> Paged<T>(T Filter) => new CommonPagingFilterRequest<T>() { PageIndex = 1, Filter = Filter };
        private static ModuleIdRequestModel Id(long ModuleId) => new ModuleIdRequestModel() { ModuleId = ModuleId };
        private static MakePublishUnPublishRequest Toggle(long ModuleId) => new MakePublishUnPublishRequest() { ModuleId = ModuleId };
        /// <summary>
        /// Single fails unless the paged result holds exactly one item, so each use also checks the
        /// count.
        /// </summary>
        private static T One<T>(CommonServiceResponse<CommonPagingResultContainer<List<T>>> Response) => Response.Result_value.SearchResult.Single();

        /// <summary>
        /// Builds a series with fixed dates and times. LessonId stays 0 when the series is embedded
        /// in a new lesson through AddLesson. The series test shows dates coming back in yyyy-MM-dd
        /// form.
        /// </summary>
        private static SeriesViewModel Series(string Name, long LessonId = 0) => new SeriesViewModel() { LessonId = LessonId, SeriesName = Name, StartDate = "2030-03-01", EndDate = "2030-04-30", TimingFrom = "18:00", TimingEnd = "19:30" };

        /// <summary>
        /// Creates a new user with a teacher profile of expertise 2, which the teacher search test
        /// filters on, and asserts that a positive profile id came back.
        /// </summary>
        private long Teacher(string Name = "Teacher")
        {
            long _UserId = TestData.NewUserId();
            Assert.True(_BL.CreateTeacherProfile(new CreateUpdateTeacherProfileViewModel() { TeacherName = Name, ExpertiseId = 2 }, _UserId).Result_value > 0);
            return _UserId;
        }

        /// <summary>
        /// AddLesson returns only the lesson id, so the series id is read back from the manage
        /// detail, and Single asserts there is exactly one. The lesson and its series are published
        /// with separate calls, and the results of those calls are not checked.
        /// </summary>
        private (long LessonId, long SeriesId) Lesson(long TeacherId, bool Published = true)
        {
            long _LessonId = _BL.AddLesson(new CreateUpdateLessonViewModel() { LessonName = "Guitar basics", CategoryId = 1, LevelId = 1, SeriesDetail = new List<SeriesViewModel>() { Series("Spring") } }, TeacherId).Result_value;
            long _SeriesId = _BL.GetManangeLessonDetail(Id(_LessonId), TeacherId).Result_value.SeriesDetail.Single().SeriesId;
            if (Published)
            {
                _BL.MakeLessonPublishUnPublish(Toggle(_LessonId), TeacherId);
                _BL.MakeSeriesPublishUnPublish(Toggle(_SeriesId), TeacherId);
            }
            return (_LessonId, _SeriesId);
        }

        /// <summary>
        /// UserId is the caller and StudentId is the student the request is about. They differ when
        /// a teacher adds a student. JoinId names an existing join record and stays 0 for a new
        /// join.
        /// </summary>
        private CommonServiceResponse<SeriesRequestStatusViewModel> Ask(Request Type, long UserId, long StudentId, (long LessonId, long SeriesId) Lesson, long JoinId = 0)
        {
            return _BL.SeriesRequest(new SeriesRequestViewModel() { RequestType = Type, LessonId = Lesson.LessonId, SeriesId = Lesson.SeriesId, StudentUserId = StudentId, StudentSeriesId = JoinId }, UserId);
        }

        /// <summary>
        /// The student asks to join as themself, then the teacher approves using the returned join
        /// id. The series test shows that a join on an unpublished series is refused, so this needs
        /// a published lesson.
        /// </summary>
        private long Student(long TeacherId, (long LessonId, long SeriesId) Lesson)
        {
            long _Student = TestData.NewUserId("Student");
            long _JoinId = Ask(Request.Join, _Student, _Student, Lesson).Result_value.UserJoinedSeriesId;
            Assert.Equal(SeriesStudentRequestStatus.Approved, Ask(Request.Approve, TeacherId, _Student, Lesson, _JoinId).Result_value.Status);
            return _Student;
        }

        /// <summary>
        /// The device id "learn-" + user id is what AssertPushed later looks for in the outbox.
        /// </summary>
        private static void Device(params long[] UserIds)
        {
            foreach (long _UserId in UserIds)
            {
                new UserBL().UpdateDeviceInfo(new DeviceInfoViewModel() { DeviceId = "learn-" + _UserId, DeviceType = DeviceType.Android }, _UserId);
            }
        }

        /// <summary>
        /// Finds the newest notification of the given type for the user and expects an outbox line
        /// with device id, platform, notification id and type, separated by tabs. For example, user
        /// 7, notification 40 and type 21 give "learn-7\tAndroid\t40\t21".
        /// </summary>
        private static void AssertPushed(long UserId, int Type)
        {
            long _NotificationId = DbHelper.Scalar<long>("SELECT MAX(NotificationId) FROM Notification WHERE UserId = @p0 AND NotificationType = @p1", UserId, Type);
            Assert.Contains("learn-" + UserId + "\tAndroid\t" + _NotificationId + "\t" + Type, TestData.OutboxLines("push.txt"));
        }

        /// <summary>
        /// Counts every stored notification for the user, of any type, to show that nothing was
        /// created.
        /// </summary>
        private static long Pushes(long UserId) => DbHelper.Scalar<long>("SELECT COUNT(*) FROM Notification WHERE UserId = @p0", UserId);

        [Fact]
        public void CategoriesComeWithTheirSubCategories()
        {
            Assert.Contains(_BL.GetLearnCategorySubCategoryList(0).Result_value.Single(c => c.CategoryName == "Instruments").SubCategories, s => s.SubCategoryName == "Guitar");
        }

        [Fact]
        public void TeachersAreFoundVisitedAndShowOnlyPublishedLessonsAndSeries()
        {
            // A GUID in the name makes the name search match only this teacher.
            string _Name = "Teacher " + Guid.NewGuid().ToString("N");
            long _Teacher = Teacher(_Name);
            var _Shown = Lesson(_Teacher);
            Lesson(_Teacher, false);
            // An unpublished series is added to the published lesson, next to its published one.
            _BL.AddSeries(Series("Unpublished", _Shown.LessonId), _Teacher, "ip");

            // User 0 is passed as the caller.
            Assert.Equal(_Teacher, One(_BL.GetFindTeacherList(Paged(new FindTeacherFilterViewModel() { TeacherName = _Name, ExpertiseId = 2 }), 0)).UserId);
            Assert.Equal(_Name, _BL.GetLastVisitTeacherDetail(Id(_Teacher), 0).Result_value.TeacherName);
            var _Lessons = _BL.GetTeacherLessonList(Paged(new TeacherLessonsRequestViewModel() { TeacherUserId = _Teacher }), 0).Result_value.SearchResult;
            // Only the published lesson appears, and it holds only its published series.
            Assert.Equal(_Shown.SeriesId, _Lessons.Single().SeriesDetail.Single().SeriesId);
        }

        [Fact]
        public void OwnTeacherProfileIsCreatedOnceUpdatedAndViewed()
        {
            long _Teacher = Teacher();
            // The update reuses the profile id read back from the detail, so the same model can be
            // tried by the owner and by a stranger.
            var _Update = new CreateUpdateTeacherProfileViewModel() { TeacherProfileId = _BL.GetTeacherProfileDetail(_Teacher).Result_value.TeacherProfileId, TeacherName = "Maestro", ExpertiseId = 3 };

            // A second profile for the same user is refused.
            Assert.Equal(0, _BL.CreateTeacherProfile(_Update, _Teacher).Result);
            // A user who does not own the profile cannot update it.
            Assert.Equal(0, _BL.UpdateTeacherProfile(_Update, TestData.NewUserId()).Result);
            Assert.Equal(1, _BL.UpdateTeacherProfile(_Update, _Teacher).Result);
            Assert.Equal("Maestro", _BL.GetTeacherProfileDetail(_Teacher).Result_value.TeacherName);
        }

        [Fact]
        public void PrivateLessonRequestIsPushedToTheTeacherAndReadByBothSidesOnly()
        {
            // Only the teacher and _NotTeacher register devices, and _NotTeacher never gets a
            // teacher profile.
            long _Teacher = Teacher(), _Student = TestData.NewUserId(), _NotTeacher = TestData.NewUserId();
            Device(_Teacher, _NotTeacher);
            var _Ask = new AskPrivateLessonViewModel() { TeacherUserId = _Teacher, CategoryIds = "1,2", ExpertiseId = 1, Message = "Fridays?" };

            Assert.Equal(1, _BL.AskForPrivateLesson(_Ask, _Student, 120, "ip").Result);
            // The teacher receives a push of type 21.
            AssertPushed(_Teacher, 21);
            // The request id is read from the table by the asking student's UserId.
            long _RequestId = DbHelper.Scalar<long>("SELECT PrivateLessonRequestId FROM PrivateLessonRequest WHERE UserId = @p0", _Student);
            AskPrivateLessonViewModel _Asked = _BL.GetPrivateLessonRequestDetail(_RequestId, _Teacher, 120).Result_value;
            Assert.Equal(("Fridays?", _Student), (_Asked.Message, _Asked.UserId));
            // Someone other than the addressed teacher cannot read the request.
            Assert.Equal(0, _BL.GetPrivateLessonRequestDetail(_RequestId, _NotTeacher, 120).Result);

            _Ask.TeacherUserId = _NotTeacher;
            // Asking a user who has no teacher profile is refused, and no notification row is
            // stored for them.
            Assert.Equal(0, _BL.AskForPrivateLesson(_Ask, _Student, 120, "ip").Result);
            Assert.Equal(0, Pushes(_NotTeacher));
        }

        [Fact]
        public void LessonsAreManagedOnlyByTheirOwner()
        {
            long _Teacher = Teacher(), _Other = TestData.NewUserId();
            // The lesson starts unpublished, so the publish call below turns it published.
            long _LessonId = Lesson(_Teacher, false).LessonId;
            var _Update = new CreateUpdateLessonViewModel() { LessonId = _LessonId, LessonName = "Jazz piano", CategoryId = 1, LevelId = 2 };

            Assert.Equal(1, _BL.UpdateLesson(_Update, _Teacher).Result);
            Assert.Equal(1, _BL.MakeLessonPublishUnPublish(Toggle(_LessonId), _Teacher).Result);
            Assert.True(_BL.GetManangeLessonDetail(Id(_LessonId), _Teacher).Result_value.IsPublished);
            // The search term "jazz" finds "Jazz piano", so the match ignores case.
            Assert.Equal("Jazz piano", One(_BL.GetUserLessonList(Paged("jazz"), _Teacher)).LessonName);
            Assert.Equal(0, _BL.DeleteLesson(Id(_LessonId), _Other).Result);
            Assert.Equal(1, _BL.DeleteLesson(Id(_LessonId), _Teacher).Result);
            // After deletion the owner's manage detail returns 0.
            Assert.Equal(0, _BL.GetManangeLessonDetail(Id(_LessonId), _Teacher).Result);
        }

        [Fact]
        public void SeriesAreAddedUpdatedPublishedAndDeletedOnOwnLessonsOnly()
        {
            long _Teacher = Teacher(), _Other = TestData.NewUserId();
            long _LessonId = Lesson(_Teacher, false).LessonId;
            Func<List<SeriesViewModel>> _SeriesOf = () => _BL.GetManangeLessonDetail(Id(_LessonId), _Teacher).Result_value.SeriesDetail;

            // Only the lesson's owner can add a series to it.
            Assert.Equal(0, _BL.AddSeries(Series("Autumn", _LessonId), _Other, "ip").Result);
            Assert.Equal(1, _BL.AddSeries(Series("Autumn", _LessonId), _Teacher, "ip").Result);
            SeriesViewModel _Autumn = _SeriesOf().Single(s => s.SeriesName == "Autumn");
            // The new series is not published yet, so a join on it is refused.
            Assert.Equal(0, Ask(Request.Join, _Other, _Other, (_LessonId, _Autumn.SeriesId)).Result);
            // The end date is sent in month/day/year form and, as the next assertion shows, is
            // stored and returned as "2030-12-20".
            _Autumn.EndDate = "12/20/2030";

            Assert.Equal(1, _BL.UpdateSeries(_Autumn, _Teacher).Result);
            Assert.Equal("2030-12-20", _SeriesOf().Single(s => s.SeriesId == _Autumn.SeriesId).EndDate);
            // _Autumn was read before publishing, so it still shows false. The fresh read below
            // shows true.
            Assert.False(_Autumn.IsPublished);
            Assert.Equal(1, _BL.MakeSeriesPublishUnPublish(Toggle(_Autumn.SeriesId), _Teacher).Result);
            Assert.True(_SeriesOf().Single(s => s.SeriesId == _Autumn.SeriesId).IsPublished);
            Assert.Equal(0, _BL.DeleteSeries(Id(_Autumn.SeriesId), _Other).Result);
            Assert.Equal(1, _BL.DeleteSeries(Id(_Autumn.SeriesId), _Teacher).Result);
            // Only the original Spring series is left.
            Assert.Single(_SeriesOf());
        }

        [Fact]
        public void SeriesStudentsAreListedByStatusForTheTeacherOnly()
        {
            long _Teacher = Teacher(), _Pending = TestData.NewUserId();
            var _Lesson = Lesson(_Teacher);
            // One student stays approved. _Pending only asks to join, and _Left is approved and
            // then leaves.
            Student(_Teacher, _Lesson);
            Ask(Request.Join, _Pending, _Pending, _Lesson);
            long _Left = Student(_Teacher, _Lesson);
            // Student does not return the join id, so it is read from SeriesStudent by student id.
            Ask(Request.Leave, _Left, _Left, _Lesson, DbHelper.Scalar<long>("SELECT SeriesStudentId FROM SeriesStudent WHERE StudentUserId = @p0", _Left));
            var _Request = Paged(new SeriesStudentsRequestViewModel() { SeriesId = _Lesson.SeriesId });

            SeriesStudentResponseViewModel _Students = _BL.GetSeriesStudentList(_Request, _Teacher).Result_value;
            // LatestCount counts the approved students, which here is just the one who stayed.
            Assert.Equal(1, _Students.SeriestStudents.LatestCount);
            Assert.Equal(_Pending, _Students.SeriestPendingStudents.SearchResult.Single().UserId);
            // A student who has left appears in the rejected list.
            Assert.Equal(_Left, _Students.SeriestRejectedStudents.SearchResult.Single().UserId);
            _Request.Filter.Status = (int)SeriesStudentRequestStatus.Pending;
            Assert.Equal(_Pending, One(_BL.GetSeriesStudentPagingList(_Request, _Teacher)).UserId);
            // A caller who does not own the series gets "Series not found.".
            Assert.Equal("Series not found.", _BL.GetSeriesStudentList(_Request, _Pending).Error_value.ErrorText);

            long _PendingJoinId = _Students.SeriestPendingStudents.SearchResult.Single().UserJoinedSeriesId;
            Assert.Equal(1, _BL.DeleteSeries(Id(_Lesson.SeriesId), _Teacher).Result);
            // Once the series is deleted, the pending join's status lookup returns 0.
            Assert.Equal(0, _BL.GetStudentSeriesRequestStatus(new SeriesStudentsRequestViewModel() { UserJoinedSeriesId = _PendingJoinId }, _Pending).Result);
        }

        [Fact]
        public void SeriesRequestMovesFromJoinToApproveAndBackWithAPushToTheOtherSide()
        {
            long _Teacher = Teacher(), _Student = TestData.NewUserId();
            var _Lesson = Lesson(_Teacher);
            Device(_Teacher, _Student);

            // A join pushes type 22 to the teacher.
            long _JoinId = Ask(Request.Join, _Student, _Student, _Lesson).Result_value.UserJoinedSeriesId;
            AssertPushed(_Teacher, 22);
            var _Record = new SeriesStudentsRequestViewModel() { UserJoinedSeriesId = _JoinId };
            Assert.Equal(SeriesStudentRequestStatus.Pending, _BL.GetStudentSeriesRequestStatus(_Record, _Teacher).Result_value.Status);
            // The same student cannot join the series twice.
            Assert.Equal(0, Ask(Request.Join, _Student, _Student, _Lesson).Result);
            // When the student asked to join, neither the student nor an unrelated user can
            // approve it.
            Assert.Equal(0, Ask(Request.Approve, _Student, _Student, _Lesson, _JoinId).Result);
            Assert.Equal(0, Ask(Request.Approve, TestData.NewUserId(), _Student, _Lesson, _JoinId).Result);

            // The teacher's approval pushes type 25 to the student.
            Assert.Equal(SeriesStudentRequestStatus.Approved, Ask(Request.Approve, _Teacher, _Student, _Lesson, _JoinId).Result_value.Status);
            AssertPushed(_Student, 25);
            var _Detail = new PromoteLessonNotificationViewModel() { SeriesId = _Lesson.SeriesId, UserJoinedSeriesId = _JoinId };
            Assert.Equal(SeriesStudentRequestStatus.Approved, _BL.GetSeriesRequestStatusDetail(_Detail, _Teacher).Result_value.Status);
            // Leaving sets the status to Reject and pushes type 23 to the teacher.
            Assert.Equal(SeriesStudentRequestStatus.Reject, Ask(Request.Leave, _Student, _Student, _Lesson, _JoinId).Result_value.Status);
            AssertPushed(_Teacher, 23);
            // Reinstating returns the request to Pending and pushes type 24 to the teacher.
            Assert.Equal(SeriesStudentRequestStatus.Pending, Ask(Request.Reinstate, _Student, _Student, _Lesson, _JoinId).Result_value.Status);
            AssertPushed(_Teacher, 24);
            // The join is approved again before completion is marked. That call's result is not
            // checked.
            Ask(Request.Approve, _Teacher, _Student, _Lesson, _JoinId);
            Assert.True(Ask(Request.Completion, _Teacher, _Student, _Lesson, _JoinId).Result_value.IsCompleted);

            long _Added = TestData.NewUserId();
            Device(_Added);
            // When the teacher adds a student, the push of type 22 goes to the added student.
            long _AddedId = Ask(Request.Join, _Teacher, _Added, _Lesson).Result_value.UserJoinedSeriesId;
            AssertPushed(_Added, 22);
            // For a join the teacher started, only the student can approve it, and that approval
            // pushes type 26 to the teacher.
            Assert.Equal(0, Ask(Request.Approve, _Teacher, _Added, _Lesson, _AddedId).Result);
            Assert.Equal(1, Ask(Request.Approve, _Added, _Added, _Lesson, _AddedId).Result);
            AssertPushed(_Teacher, 26);
        }

        [Fact]
        public void TasksGoToApprovedStudentsAreSubmittedAndClosedWithPushes()
        {
            long _Teacher = Teacher(), _Stranger = TestData.NewUserId();
            var _Lesson = Lesson(_Teacher);
            long _First = Student(_Teacher, _Lesson), _Second = Student(_Teacher, _Lesson);
            Device(_Teacher, _First, _Second);
            // The stranger is listed among the assignees but is not an approved student of the
            // series.
            var _Task = new TaskBasicViewModel() { Title = "Scales", LessonId = _Lesson.LessonId, SeriesId = _Lesson.SeriesId, AssignToIds = _First + "," + _Second + "," + _Stranger };

            Assert.Contains(_BL.GetDetailsForCreateTask(_Teacher).Result_value, d => d.StudentUserId == _Second && d.SeriesId == _Lesson.SeriesId);
            // Listing the task pushes type 28 to each approved student and stores nothing for the
            // stranger.
            Assert.Equal(1, _BL.ListTask(_Task, _Teacher, "ip").Result);
            AssertPushed(_First, 28);
            AssertPushed(_Second, 28);
            Assert.Equal(0, Pushes(_Stranger));
            // LatestCount is 2, one per approved student, so the stranger got no task.
            Assert.Equal(2, _BL.GetListedTaskList(Paged(new TaskFilterViewModel()), _Teacher).Result_value.LatestCount);
            long _TaskId = One(_BL.GetMyTaskList(Paged(new TaskFilterViewModel()), _First)).TaskId;

            // The update reuses the model with the first student's task id and narrows the
            // assignees to that student.
            _Task.TaskId = _TaskId;
            _Task.AssignToIds = _First.ToString();
            _Task.Title = "Arpeggios";
            Assert.Equal(1, _BL.UpdateTask(_Task, _Teacher).Result);
            var _Reply = new TaskReplyViewModel() { TaskId = _TaskId, Comment = "Done" };
            // A student cannot submit a task given to another student.
            Assert.Equal(0, _BL.SubmitTask(_Reply, _Second, "ip").Result);
            // A submission pushes type 29 to the teacher, and closing the task pushes type 30 to
            // the student.
            Assert.Equal(1, _BL.SubmitTask(_Reply, _First, "ip").Result);
            AssertPushed(_Teacher, 29);
            Assert.Equal(1, _BL.CloseTask(_Reply, _Teacher).Result);
            AssertPushed(_First, 30);
            // A closed task cannot be submitted again.
            Assert.Equal(0, _BL.SubmitTask(_Reply, _First, "ip").Result);
            TaskViewModel _Detail = _BL.GetTaskDetail(new TaskFilterViewModel() { TaskId = _TaskId }, _First).Result_value;
            Assert.Equal(("Arpeggios", "Done", true), (_Detail.Title, _Detail.Comment, _Detail.IsClosed));
            Assert.Equal(1, _BL.DeleteTask(Id(_TaskId), _Teacher).Result);

            // The second student's task id is read before the lesson is deleted, so it can be
            // tried afterwards.
            long _SecondTaskId = One(_BL.GetMyTaskList(Paged(new TaskFilterViewModel()), _Second)).TaskId;
            // Deleting the lesson removes the second student's task from their list, refuses a
            // late submission and leaves no SeriesStudent rows for the series.
            Assert.Equal(1, _BL.DeleteLesson(Id(_Lesson.LessonId), _Teacher).Result);
            Assert.Empty(_BL.GetMyTaskList(Paged(new TaskFilterViewModel()), _Second).Result_value.SearchResult);
            Assert.Equal(0, _BL.SubmitTask(new TaskReplyViewModel() { TaskId = _SecondTaskId, Comment = "Late" }, _Second, "ip").Result);
            Assert.Equal(0, DbHelper.Scalar<long>("SELECT COUNT(*) FROM SeriesStudent WHERE SeriesId = @p0", _Lesson.SeriesId));
        }

        [Fact]
        public void MyTeachingAndLearningLessonsAndAPromotedLesson()
        {
            long _Teacher = Teacher();
            var _Lesson = Lesson(_Teacher);
            var _Hidden = Lesson(_Teacher, false);
            long _Student = Student(_Teacher, _Lesson);
            var _Of = Paged(new UserLessonDetailViewModel() { UserId = _Teacher });

            // The Created listing counts both of the teacher's lessons, including the unpublished
            // one.
            Assert.Equal(2, _BL.GetMyLessonList(Paged((int)MyLessonsListingType.Created), 0, _Teacher).Result_value.LatestCount);
            Assert.Equal(_Lesson.SeriesId, One(_BL.GetMyLessonList(Paged((int)MyLessonsListingType.Series), 0, _Student)).SeriesId);
            // A search for "guitar" through the two-argument overload finds the lesson "Guitar
            // basics" that the student has joined.
            Assert.Equal(_Lesson.LessonId, One(_BL.GetMyLessonList(Paged("guitar"), _Student)).LessonId);
            Assert.Equal(_Lesson.LessonId, One(_BL.GetUserTeachingLessonList(_Of)).LessonId);
            // The same request is reused, now asking for the student's learning list.
            _Of.Filter.UserId = _Student;
            Assert.Equal(_Lesson.SeriesId, One(_BL.GetUserLearningLessonList(_Of)).SeriesId);

            // For a lesson the student has joined, the promote detail carries the student's join
            // id.
            Assert.True(_BL.GetPromoteLessonDetail(new PromoteLessonNotificationViewModel() { LessonId = _Lesson.LessonId }, _Student).Result_value.UserJoinedSeriesId > 0);
            // An unpublished lesson returns 0.
            Assert.Equal(0, _BL.GetPromoteLessonDetail(new PromoteLessonNotificationViewModel() { LessonId = _Hidden.LessonId }, _Student).Result);
            _BL.AddSeries(Series("Unpublished", _Lesson.LessonId), _Teacher, "ip");
            long _Unpublished = _BL.GetManangeLessonDetail(Id(_Lesson.LessonId), _Teacher).Result_value.SeriesDetail.Single(s => !s.IsPublished).SeriesId;
            // An unpublished series on a published lesson returns 0 as well.
            Assert.Equal(0, _BL.GetPromoteLessonDetail(new PromoteLessonNotificationViewModel() { LessonId = _Lesson.LessonId, SeriesId = _Unpublished }, _Student).Result);
        }

        [Fact]
        public void LessonsToRedeemBeatsForAreTheOwnPublishedOnes()
        {
            long _Teacher = Teacher();
            long _LessonId = Lesson(_Teacher).LessonId;
            Lesson(_Teacher, false);

            // Of the teacher's two lessons, only the published one is offered.
            Assert.Equal(_LessonId, One(_BL.GetLessonList_RedeemBeat(Paged(0), _Teacher)).LessonId);
        }
    }
}
