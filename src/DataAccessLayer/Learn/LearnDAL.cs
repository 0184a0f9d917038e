using PrivoRo.Models.Common;
using PrivoRo.Models.Learn;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PrivoRo.DataAccessLayer.Learn
{
    /// <summary>
    /// Teacher profiles, private lesson requests, lessons with their series, the students of a series (SeriesStudent,
    /// one join record each) and the tasks a teacher gives them. A teacher is known by the UserId. Lessons and series
    /// start unpublished; others see only published lessons and series, and join only those. The out ids are the user
    /// ids to push to.
    /// </summary>
    public class LearnDAL
    {
        private const string TeacherColumns = "SELECT TeacherProfileId, UserId, TeacherName, ExpertiseId FROM TeacherProfile ";
        private const string LessonColumns = "SELECT LessonId, UserId, LessonName, CategoryId, LevelId, IsPublished FROM Lesson ";
        private const string SeriesColumns = "SELECT SeriesId, LessonId, SeriesName, StartDate, EndDate, TimingFrom, TimingEnd, IsPublished FROM LessonSeries ";
        private const string SeriesStatusColumns = "SELECT SeriesStudentId AS UserJoinedSeriesId, SeriesId, StudentUserId, RequestedBy, Status, IsCompleted FROM SeriesStudent ";
        private const string TaskColumns = "SELECT TaskId, UserId, LessonId, SeriesId, AssignToId, Title, Comment, IsClosed, CreatedOn, SubmittedOn FROM LearnTask ";
        /// <summary>Lessons, one row per series, with the join record of the user @p0.</summary>
        private const string MyLessonColumns = "SELECT l.LessonId, l.UserId, l.LessonName, l.CategoryId, l.LevelId, s.SeriesId, s.SeriesName, s.StartDate, s.EndDate, s.TimingFrom, s.TimingEnd, "
            + "j.SeriesStudentId AS UserJoinedSeriesId, j.Status FROM Lesson l LEFT JOIN LessonSeries s ON s.LessonId = l.LessonId "
            + "LEFT JOIN SeriesStudent j ON j.SeriesId = s.SeriesId AND j.StudentUserId = @p0 ";
        /// <summary>The row's lesson is one of the user @p1.</summary>
        private const string OwnLesson = "LessonId IN (SELECT LessonId FROM Lesson WHERE UserId = @p1)";
        /// <summary>The teacher of the SeriesStudent row's series.</summary>
        private const string SeriesTeacher = "(SELECT l.UserId FROM LessonSeries s JOIN Lesson l ON l.LessonId = s.LessonId WHERE s.SeriesId = SeriesStudent.SeriesId)";
        /// <summary>Series @p2 of lesson @p1 of the teacher @p0 has @p3 as an approved (@p4) student.</summary>
        private const string AssignableStudent = "EXISTS (SELECT 1 FROM SeriesStudent j JOIN LessonSeries s ON s.SeriesId = j.SeriesId JOIN Lesson l ON l.LessonId = s.LessonId "
            + "WHERE l.UserId = @p0 AND s.LessonId = @p1 AND j.SeriesId = @p2 AND j.StudentUserId = @p3 AND j.Status = @p4)";

        /// <summary>
        /// The change each request makes to a join record, and the status it must be in (@p2 the caller, @p3 approved,
        /// @p4 pending, @p5 rejected). Leave also declines or removes; Approve answers the other side's request.
        /// </summary>
        private static readonly Dictionary<PrivoRo.Models.Common.SeriesRequest, string> SeriesRequestChanges = new Dictionary<PrivoRo.Models.Common.SeriesRequest, string>()
        {
            { PrivoRo.Models.Common.SeriesRequest.Leave, "Status = @p5 WHERE Status IN (@p3, @p4)" },
            { PrivoRo.Models.Common.SeriesRequest.Reinstate, "Status = @p4, RequestedBy = @p2 WHERE Status = @p5" },
            { PrivoRo.Models.Common.SeriesRequest.Approve, "Status = @p3 WHERE Status = @p4 AND RequestedBy <> @p2" },
            { PrivoRo.Models.Common.SeriesRequest.Completion, "IsCompleted = 1 WHERE Status = @p3 AND IsCompleted = 0" }
        };

        /// <summary>The deletes of what goes with deleted lesson @p0: its series with their join records and tasks.</summary>
        internal static readonly string LessonRows = SeriesRows("SELECT SeriesId FROM LessonSeries WHERE LessonId = @p0") + "; DELETE FROM LessonSeries WHERE LessonId = @p0";

        public LearnDAL()
        {
        }

        public CommonServiceResponse<List<LearnCategoryViewModel>> GetLearnCategorySubCategoryList()
        {
            List<LearnCategoryViewModel> _Categories = DbHelper.Query<LearnCategoryViewModel>("SELECT CategoryId, CategoryName FROM LearnCategory ORDER BY CategoryId");
            foreach (LearnCategoryViewModel _Category in _Categories)
            {
                _Category.SubCategories = DbHelper.Query<LearnSubCategoryViewModel>("SELECT SubCategoryId, SubCategoryName FROM LearnSubCategory WHERE CategoryId = @p0 ORDER BY SubCategoryId", _Category.CategoryId);
            }
            return DbHelper.Success(_Categories);
        }

        /// <summary>ModuleId is the teacher's UserId.</summary>
        public CommonServiceResponse<FindTeacherViewModel> GetLastVisitTeacherDetail(ModuleIdRequestModel _Request, long UserId)
        {
            return DbHelper.Found(DbHelper.Single<FindTeacherViewModel>(TeacherColumns + "WHERE UserId = @p0", _Request.ModuleId), "Teacher not found.");
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<FindTeacherViewModel>>> GetFindTeacherList(CommonPagingFilterRequest<FindTeacherFilterViewModel> _Request, long UserId)
        {
            FindTeacherFilterViewModel _Filter = _Request.Filter ?? new FindTeacherFilterViewModel();
            return DbHelper.Success(DbHelper.Page<FindTeacherViewModel>(TeacherColumns + "WHERE IFNULL(TeacherName, '') LIKE @p0 AND (@p1 = 0 OR ExpertiseId = @p1) ORDER BY TeacherName, TeacherProfileId",
                _Request.PageIndex, "%" + _Filter.TeacherName + "%", _Filter.ExpertiseId));
        }

        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>> GetTeacherLessonList(CommonPagingFilterRequest<TeacherLessonsRequestViewModel> _Request, long UserId)
        {
            return LessonPage("WHERE UserId = @p0 AND IsPublished = 1", false, _Request.PageIndex, _Request.Filter.TeacherUserId);
        }

        /// <summary>Stores the request when TeacherUserId has a teacher profile; NotificationId is then the teacher.</summary>
        public CommonServiceResponse<bool> AskForPrivateLesson(AskPrivateLessonViewModel _Request, long UserId, int UserTimeStamp, string IPAddress, out long NotificationId)
        {
            long _RequestId = DbHelper.Scalar<long>("INSERT INTO PrivateLessonRequest (UserId, TeacherUserId, CategoryIds, ExpertiseId, Message, UserTimeStamp, IPAddress, CreatedOn) "
                + "SELECT @p0, UserId, @p2, @p3, @p4, @p5, @p6, @p7 FROM TeacherProfile WHERE UserId = @p1 RETURNING PrivateLessonRequestId",
                UserId, _Request.TeacherUserId, _Request.CategoryIds, _Request.ExpertiseId, _Request.Message, UserTimeStamp, IPAddress, DbHelper.Now());
            NotificationId = _RequestId > 0 ? _Request.TeacherUserId : 0;
            return _RequestId > 0 ? DbHelper.Success(true) : DbHelper.Refused<bool>("Teacher not found.");
        }

        /// <summary>The request is seen by the one who asked and by the teacher.</summary>
        public CommonServiceResponse<AskPrivateLessonViewModel> GetPrivateLessonRequestDetail(long _Request, long UserId, int UserTimeStamp)
        {
            return DbHelper.Found(DbHelper.Single<AskPrivateLessonViewModel>("SELECT UserId, TeacherUserId, CategoryIds, ExpertiseId, Message FROM PrivateLessonRequest "
                + "WHERE PrivateLessonRequestId = @p0 AND @p1 IN (UserId, TeacherUserId)", _Request, UserId), "Private lesson request not found.");
        }

        public CommonServiceResponse<TeacherProfileViewModel> GetTeacherProfileDetail(long UserId)
        {
            return DbHelper.Found(DbHelper.Single<TeacherProfileViewModel>(TeacherColumns + "WHERE UserId = @p0", UserId), "Teacher profile not found.");
        }

        /// <summary>The user's own lessons whose name holds the text in Filter.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>> GetUserLessonList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            return LessonPage("WHERE UserId = @p0 AND IFNULL(LessonName, '') LIKE @p1", true, _Request.PageIndex, UserId, "%" + _Request.Filter + "%");
        }

        /// <summary>A user has one teacher profile: a second is refused.</summary>
        public CommonServiceResponse<long> CreateTeacherProfile(CreateUpdateTeacherProfileViewModel _Request, long UserId)
        {
            long _TeacherProfileId = DbHelper.Scalar<long>("INSERT OR IGNORE INTO TeacherProfile (UserId, TeacherName, ExpertiseId, CreatedOn) VALUES (@p0, @p1, @p2, @p3) RETURNING TeacherProfileId",
                UserId, _Request.TeacherName, _Request.ExpertiseId, DbHelper.Now());
            return _TeacherProfileId > 0 ? DbHelper.Success(_TeacherProfileId) : DbHelper.Refused<long>("Teacher profile already exists.");
        }

        public CommonServiceResponse<bool> UpdateTeacherProfile(CreateUpdateTeacherProfileViewModel _Request, long UserId)
        {
            return DbHelper.Changed(DbHelper.Execute("UPDATE TeacherProfile SET TeacherName = @p2, ExpertiseId = @p3 WHERE TeacherProfileId = @p0 AND UserId = @p1",
                _Request.TeacherProfileId, UserId, _Request.TeacherName, _Request.ExpertiseId), "Teacher profile not found.");
        }

        /// <summary>Adds the lesson with the series in SeriesDetail; Result_value is the new LessonId.</summary>
        public CommonServiceResponse<long> AddLesson(CreateUpdateLessonViewModel _Request, long UserId)
        {
            long _LessonId = DbHelper.Scalar<long>("INSERT INTO Lesson (UserId, LessonName, CategoryId, LevelId, CreatedOn) VALUES (@p0, @p1, @p2, @p3, @p4) RETURNING LessonId",
                UserId, _Request.LessonName, _Request.CategoryId, _Request.LevelId, DbHelper.Now());
            foreach (SeriesViewModel _Series in _Request.SeriesDetail ?? new List<SeriesViewModel>())
            {
                InsertSeries(_Series, _LessonId, UserId, null);
            }
            return DbHelper.Success(_LessonId);
        }

        /// <summary>Adds the series to the caller's lesson LessonId.</summary>
        public CommonServiceResponse<bool> AddSeries(SeriesViewModel _Request, long UserId, string IPAddress)
        {
            return DbHelper.Changed(InsertSeries(_Request, _Request.LessonId, UserId, IPAddress), "Lesson not found.");
        }

        public CommonServiceResponse<bool> UpdateLesson(CreateUpdateLessonViewModel _Request, long UserId)
        {
            return DbHelper.Changed(DbHelper.Execute("UPDATE Lesson SET LessonName = @p2, CategoryId = @p3, LevelId = @p4 WHERE LessonId = @p0 AND UserId = @p1",
                _Request.LessonId, UserId, _Request.LessonName, _Request.CategoryId, _Request.LevelId), "Lesson not found.");
        }

        public CommonServiceResponse<bool> UpdateSeries(SeriesViewModel _Request, long UserId)
        {
            return DbHelper.Changed(DbHelper.Execute("UPDATE LessonSeries SET SeriesName = @p2, StartDate = @p3, EndDate = @p4, TimingFrom = @p5, TimingEnd = @p6 WHERE SeriesId = @p0 AND " + OwnLesson,
                _Request.SeriesId, UserId, _Request.SeriesName, SeriesDate(_Request.StartDate), SeriesDate(_Request.EndDate), _Request.TimingFrom, _Request.TimingEnd), "Series not found.");
        }

        /// <summary>Deletes the lesson with its series, their join records and tasks.</summary>
        public CommonServiceResponse<bool> DeleteLesson(ModuleIdRequestModel _Request, long UserId)
        {
            int _Deleted = DbHelper.Execute("DELETE FROM Lesson WHERE LessonId = @p0 AND UserId = @p1", _Request.ModuleId, UserId);
            if (_Deleted > 0)
            {
                DbHelper.Execute(LessonRows, _Request.ModuleId);
            }
            return DbHelper.Changed(_Deleted, "Lesson not found.");
        }

        /// <summary>Deletes the series with its join records and tasks.</summary>
        public CommonServiceResponse<bool> DeleteSeries(ModuleIdRequestModel _Request, long UserId)
        {
            int _Deleted = DbHelper.Execute("DELETE FROM LessonSeries WHERE SeriesId = @p0 AND " + OwnLesson, _Request.ModuleId, UserId);
            if (_Deleted > 0)
            {
                DbHelper.Execute(SeriesRows("@p0"), _Request.ModuleId);
            }
            return DbHelper.Changed(_Deleted, "Series not found.");
        }

        public CommonServiceResponse<bool> MakeLessonPublishUnPublish(MakePublishUnPublishRequest _Request, long UserId)
        {
            return DbHelper.Changed(DbHelper.Execute("UPDATE Lesson SET IsPublished = 1 - IsPublished WHERE LessonId = @p0 AND UserId = @p1", _Request.ModuleId, UserId), "Lesson not found.");
        }

        public CommonServiceResponse<bool> MakeSeriesPublishUnPublish(MakePublishUnPublishRequest _Request, long UserId)
        {
            return DbHelper.Changed(DbHelper.Execute("UPDATE LessonSeries SET IsPublished = 1 - IsPublished WHERE SeriesId = @p0 AND " + OwnLesson, _Request.ModuleId, UserId), "Series not found.");
        }

        /// <summary>The students of the caller's series Filter.SeriesId whose join record has the status Filter.Status.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<SeriesStudentViewModel>>> GetSeriesStudentList(CommonPagingFilterRequest<SeriesStudentsRequestViewModel> _Request, long UserId)
        {
            if (DbHelper.Scalar<long>("SELECT COUNT(*) FROM LessonSeries WHERE SeriesId = @p0 AND " + OwnLesson, _Request.Filter.SeriesId, UserId) == 0)
            {
                return DbHelper.Refused<CommonPagingResultContainer<List<SeriesStudentViewModel>>>("Series not found.");
            }
            return DbHelper.Success(DbHelper.Page<SeriesStudentViewModel>("SELECT j.SeriesStudentId AS UserJoinedSeriesId, j.StudentUserId AS UserId, u.FirstName, u.LastName, j.Status, j.IsCompleted "
                + "FROM SeriesStudent j JOIN Users u ON u.UserId = j.StudentUserId WHERE j.SeriesId = @p0 AND j.Status = @p1 ORDER BY j.SeriesStudentId",
                _Request.PageIndex, _Request.Filter.SeriesId, _Request.Filter.Status));
        }

        /// <summary>The caller's lesson ModuleId with all of its series.</summary>
        public CommonServiceResponse<AdvancedLessonViewModel> GetManangeLessonDetail(ModuleIdRequestModel _Request, long UserId)
        {
            AdvancedLessonViewModel _Lesson = DbHelper.Single<AdvancedLessonViewModel>(LessonColumns + "WHERE LessonId = @p0 AND UserId = @p1", _Request.ModuleId, UserId);
            if (_Lesson != null)
            {
                _Lesson.SeriesDetail = GetSeries(_Lesson.LessonId, true);
            }
            return DbHelper.Found(_Lesson, "Lesson not found.");
        }

        /// <summary>The tasks the teacher gave.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<TaskViewModel>>> GetListedTaskList(CommonPagingFilterRequest<TaskFilterViewModel> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<TaskViewModel>(TaskColumns + "WHERE UserId = @p0 ORDER BY TaskId DESC", _Request.PageIndex, UserId));
        }

        /// <summary>The approved students of each series of the teacher's lessons.</summary>
        public CommonServiceResponse<List<TaskLessonSeriesStudentViewModel>> GetDetailsForCreateTask(long UserId)
        {
            return DbHelper.Success(DbHelper.Query<TaskLessonSeriesStudentViewModel>("SELECT l.LessonId, l.LessonName, s.SeriesId, s.SeriesName, j.StudentUserId, u.FirstName, u.LastName "
                + "FROM Lesson l JOIN LessonSeries s ON s.LessonId = l.LessonId JOIN SeriesStudent j ON j.SeriesId = s.SeriesId JOIN Users u ON u.UserId = j.StudentUserId "
                + "WHERE l.UserId = @p0 AND j.Status = @p1 ORDER BY l.LessonId, s.SeriesId, j.SeriesStudentId", UserId, SeriesStudentRequestStatus.Approved));
        }

        /// <summary>
        /// Gives one task to each id in AssignToIds (comma separated) that is an approved student of the caller's series;
        /// NotificationIds lists those students.
        /// </summary>
        public CommonServiceResponse<bool> ListTask(TaskBasicViewModel _Request, long UserId, string IPAddress, out string NotificationIds)
        {
            List<string> _Assigned = new List<string>();
            foreach (long _StudentUserId in _Request.AssignToIds.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(s => Convert.ToInt64(s)).Distinct().ToList())
            {
                if (DbHelper.Execute("INSERT INTO LearnTask (UserId, LessonId, SeriesId, AssignToId, Title, IPAddress, CreatedOn) SELECT @p0, @p1, @p2, @p3, @p5, @p6, @p7 WHERE " + AssignableStudent,
                    UserId, _Request.LessonId, _Request.SeriesId, _StudentUserId, SeriesStudentRequestStatus.Approved, _Request.Title, IPAddress, DbHelper.Now()) > 0)
                {
                    _Assigned.Add(_StudentUserId.ToString());
                }
            }
            NotificationIds = string.Join(",", _Assigned);
            return _Assigned.Count > 0 ? DbHelper.Success(true) : DbHelper.Refused<bool>("No approved student of the series to give the task to.");
        }

        /// <summary>Changes the caller's task TaskId; AssignToIds is its one student.</summary>
        public CommonServiceResponse<bool> UpdateTask(TaskBasicViewModel _Request, long UserId)
        {
            return DbHelper.Changed(DbHelper.Execute("UPDATE LearnTask SET LessonId = @p1, SeriesId = @p2, AssignToId = @p3, Title = @p5 WHERE TaskId = @p6 AND UserId = @p0 AND " + AssignableStudent,
                UserId, _Request.LessonId, _Request.SeriesId, Convert.ToInt64(_Request.AssignToIds), SeriesStudentRequestStatus.Approved, _Request.Title, _Request.TaskId), "Task not found.");
        }

        /// <summary>Closes the caller's open task; NotificationId is its student.</summary>
        public CommonServiceResponse<bool> CloseTask(TaskReplyViewModel _Request, long UserId, out long NotificationId)
        {
            NotificationId = DbHelper.Scalar<long>("UPDATE LearnTask SET IsClosed = 1 WHERE TaskId = @p0 AND UserId = @p1 AND IsClosed = 0 RETURNING AssignToId", _Request.TaskId, UserId);
            return NotificationId > 0 ? DbHelper.Success(true) : DbHelper.Refused<bool>("Open task not found.");
        }

        public CommonServiceResponse<bool> DeleteTask(ModuleIdRequestModel _Request, long UserId)
        {
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM LearnTask WHERE TaskId = @p0 AND UserId = @p1", _Request.ModuleId, UserId), "Task not found.");
        }

        /// <summary>Filter Created: the user's lessons; Series: the series the user joined, in any status.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<MyLessonViewModel>>> GetMyLessonList(CommonPagingFilterRequest<int> _Request, int type, long UserId)
        {
            string _Where = _Request.Filter == (int)MyLessonsListingType.Created ? "WHERE l.UserId = @p0" : "WHERE j.SeriesStudentId IS NOT NULL";
            return DbHelper.Success(DbHelper.Page<MyLessonViewModel>(MyLessonColumns + _Where + " ORDER BY l.LessonId, s.SeriesId", _Request.PageIndex, UserId));
        }

        /// <summary>The user's lessons and joined series whose lesson name holds the text in Filter.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<MyLessonViewModel>>> GetMyLessonList(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<MyLessonViewModel>(MyLessonColumns + "WHERE (l.UserId = @p0 OR j.SeriesStudentId IS NOT NULL) AND IFNULL(l.LessonName, '') LIKE @p1 "
                + "ORDER BY l.LessonId, s.SeriesId", _Request.PageIndex, UserId, "%" + _Request.Filter + "%"));
        }

        /// <summary>The tasks given to the student.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<TaskViewModel>>> GetMyTaskList(CommonPagingFilterRequest<TaskFilterViewModel> _Request, long UserId)
        {
            return DbHelper.Success(DbHelper.Page<TaskViewModel>(TaskColumns + "WHERE AssignToId = @p0 ORDER BY TaskId DESC", _Request.PageIndex, UserId));
        }

        /// <summary>Stores the student's reply to an open task given to them; NotificationId is the teacher.</summary>
        public CommonServiceResponse<bool> SubmitTask(TaskReplyViewModel _Request, long UserId, string IPAddress, out long NotificationId)
        {
            NotificationId = DbHelper.Scalar<long>("UPDATE LearnTask SET Comment = @p2, ReplyIPAddress = @p3, SubmittedOn = @p4 WHERE TaskId = @p0 AND AssignToId = @p1 AND IsClosed = 0 RETURNING UserId",
                _Request.TaskId, UserId, _Request.Comment, IPAddress, DbHelper.Now());
            return NotificationId > 0 ? DbHelper.Success(true) : DbHelper.Refused<bool>("Open task not found.");
        }

        /// <summary>
        /// Join makes a pending join record, asked by the student (of a published series) or by the teacher; the other
        /// requests change the record StudentSeriesId as SeriesRequestChanges says. Only the student and the teacher act
        /// on it, and NotificationId is the other one of the two.
        /// </summary>
        public CommonServiceResponse<SeriesRequestStatusViewModel> SeriesRequest(SeriesRequestViewModel _Request, long UserId, out long NotificationId)
        {
            NotificationId = 0;
            long _StudentSeriesId = _Request.StudentSeriesId;
            if (_Request.RequestType == PrivoRo.Models.Common.SeriesRequest.Join)
            {
                _StudentSeriesId = DbHelper.Scalar<long>("INSERT OR IGNORE INTO SeriesStudent (SeriesId, StudentUserId, Status, RequestedBy, CreatedOn) "
                    + "SELECT s.SeriesId, @p2, @p3, @p4, @p5 FROM LessonSeries s JOIN Lesson l ON l.LessonId = s.LessonId "
                    + "WHERE s.SeriesId = @p0 AND s.LessonId = @p1 AND (@p4 = l.UserId OR (@p4 = @p2 AND l.IsPublished = 1 AND s.IsPublished = 1)) RETURNING SeriesStudentId",
                    _Request.SeriesId, _Request.LessonId, _Request.StudentUserId, SeriesStudentRequestStatus.Pending, UserId, DbHelper.Now());
            }
            else if (DbHelper.Execute("UPDATE SeriesStudent SET " + SeriesRequestChanges[_Request.RequestType] + " AND SeriesStudentId = @p0 AND StudentUserId = @p1 AND @p2 IN (StudentUserId, " + SeriesTeacher + ")",
                _StudentSeriesId, _Request.StudentUserId, UserId, SeriesStudentRequestStatus.Approved, SeriesStudentRequestStatus.Pending, SeriesStudentRequestStatus.Reject) == 0)
            {
                _StudentSeriesId = 0;
            }
            SeriesRequestStatusViewModel _Status = DbHelper.Single<SeriesRequestStatusViewModel>(SeriesStatusColumns + "WHERE SeriesStudentId = @p0", _StudentSeriesId);
            if (_Status != null)
            {
                NotificationId = UserId == _Status.StudentUserId
                    ? DbHelper.Scalar<long>("SELECT l.UserId FROM LessonSeries s JOIN Lesson l ON l.LessonId = s.LessonId WHERE s.SeriesId = @p0", _Status.SeriesId)
                    : _Status.StudentUserId;
            }
            return DbHelper.Found(_Status, "The series request can not be made.");
        }

        /// <summary>The caller's published lessons, to promote with beats.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>> GetLessonList_RedeemBeat(CommonPagingFilterRequest<int> _Request, long UserId)
        {
            return LessonPage("WHERE UserId = @p0 AND IsPublished = 1", true, _Request.PageIndex, UserId);
        }

        /// <summary>The published lessons Filter.UserId teaches.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>> GetUserTeachingLessonList(CommonPagingFilterRequest<UserLessonDetailViewModel> _Request)
        {
            return LessonPage("WHERE UserId = @p0 AND IsPublished = 1", false, _Request.PageIndex, _Request.Filter.UserId);
        }

        /// <summary>The series Filter.UserId was approved in.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<MyLessonViewModel>>> GetUserLearningLessonList(CommonPagingFilterRequest<UserLessonDetailViewModel> _Request)
        {
            return DbHelper.Success(DbHelper.Page<MyLessonViewModel>(MyLessonColumns + "WHERE j.Status = @p1 ORDER BY l.LessonId, s.SeriesId",
                _Request.PageIndex, _Request.Filter.UserId, SeriesStudentRequestStatus.Approved));
        }

        /// <summary>The task, seen by its teacher and its student.</summary>
        public CommonServiceResponse<TaskViewModel> GetTaskDetail(TaskFilterViewModel _Request, long UserId)
        {
            return DbHelper.Found(DbHelper.Single<TaskViewModel>(TaskColumns + "WHERE TaskId = @p0 AND @p1 IN (UserId, AssignToId)", _Request.TaskId, UserId), "Task not found.");
        }

        /// <summary>The join record UserJoinedSeriesId, seen by its student and the teacher.</summary>
        public CommonServiceResponse<SeriesRequestStatusViewModel> GetStudentSeriesRequestStatus(SeriesStudentsRequestViewModel _Request, long UserId)
        {
            return DbHelper.Found(DbHelper.Single<SeriesRequestStatusViewModel>(SeriesStatusColumns + "WHERE SeriesStudentId = @p0 AND @p1 IN (StudentUserId, " + SeriesTeacher + ")",
                _Request.UserJoinedSeriesId, UserId), "Series request not found.");
        }

        /// <summary>The published (or own) lesson LessonId with its published (or own) series SeriesId, or its first, and the caller's join record.</summary>
        public CommonServiceResponse<MyLessonViewModel> GetPromoteLessonDetail(PromoteLessonNotificationViewModel _Request, long UserId)
        {
            return DbHelper.Found(DbHelper.Single<MyLessonViewModel>(MyLessonColumns + "WHERE l.LessonId = @p1 AND (@p2 = 0 OR s.SeriesId = @p2) AND ((l.IsPublished = 1 AND s.IsPublished = 1) OR l.UserId = @p0) ORDER BY s.SeriesId",
                UserId, _Request.LessonId, _Request.SeriesId), "Lesson not found.");
        }

        /// <summary>The lesson and series of the join record UserJoinedSeriesId, seen by its student and the teacher.</summary>
        public CommonServiceResponse<MyLessonViewModel> GetSeriesRequestStatusDetail(PromoteLessonNotificationViewModel _Request, long UserId)
        {
            long _StudentUserId = DbHelper.Scalar<long>("SELECT StudentUserId FROM SeriesStudent WHERE SeriesStudentId = @p0", _Request.UserJoinedSeriesId);
            return DbHelper.Found(DbHelper.Single<MyLessonViewModel>(MyLessonColumns + "WHERE j.SeriesStudentId = @p1 AND s.SeriesId = @p2 AND @p3 IN (j.StudentUserId, l.UserId)",
                _StudentUserId, _Request.UserJoinedSeriesId, _Request.SeriesId, UserId), "Series request not found.");
        }

        private int InsertSeries(SeriesViewModel _Series, long LessonId, long UserId, string IPAddress)
        {
            return DbHelper.Execute("INSERT INTO LessonSeries (LessonId, SeriesName, StartDate, EndDate, TimingFrom, TimingEnd, IPAddress, CreatedOn) "
                + "SELECT LessonId, @p2, @p3, @p4, @p5, @p6, @p7, @p8 FROM Lesson WHERE LessonId = @p0 AND UserId = @p1",
                LessonId, UserId, _Series.SeriesName, SeriesDate(_Series.StartDate), SeriesDate(_Series.EndDate), _Series.TimingFrom, _Series.TimingEnd, IPAddress, DbHelper.Now());
        }

        /// <summary>A series date as yyyy-MM-dd, read as CommonValidations.ValidateDateTime reads it; the text as given when it is no date.</summary>
        private static string SeriesDate(string Value)
        {
            return DateTime.TryParse(Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime _Date) ? _Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : Value;
        }

        /// <summary>The deletes of the join records and tasks of the series SeriesIds names (ids or a SELECT of them).</summary>
        private static string SeriesRows(string SeriesIds)
        {
            return "DELETE FROM SeriesStudent WHERE SeriesId IN (" + SeriesIds + "); DELETE FROM LearnTask WHERE SeriesId IN (" + SeriesIds + ")";
        }

        /// <summary>A page of lessons, each with its series: all of them, or only the published ones.</summary>
        private CommonServiceResponse<CommonPagingResultContainer<List<AdvancedLessonViewModel>>> LessonPage(string Where, bool AllSeries, int PageIndex, params object[] Values)
        {
            CommonPagingResultContainer<List<AdvancedLessonViewModel>> _Page = DbHelper.Page<AdvancedLessonViewModel>(LessonColumns + Where + " ORDER BY LessonId", PageIndex, Values);
            foreach (AdvancedLessonViewModel _Lesson in _Page.SearchResult)
            {
                _Lesson.SeriesDetail = GetSeries(_Lesson.LessonId, AllSeries);
            }
            return DbHelper.Success(_Page);
        }

        private List<SeriesViewModel> GetSeries(long LessonId, bool AllSeries)
        {
            return DbHelper.Query<SeriesViewModel>(SeriesColumns + "WHERE LessonId = @p0 AND (@p1 OR IsPublished = 1) ORDER BY SeriesId", LessonId, AllSeries);
        }
    }
}
