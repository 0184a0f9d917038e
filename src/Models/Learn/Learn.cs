/*
 * Data shapes for the learning feature: the category tree, teacher search, lessons with their
 * series, students' join records of a series, tasks between teacher and student, and the requests
 * that go with them. A lesson carries its series as a nested list of SeriesViewModel, reused by
 * both the lesson read model and the create-or-update model. SeriesStudentRequestStatus ties the
 * student, my-lesson and join-record types to one set of status numbers. Series dates and timings
 * are strings, while task times are longs.
 */
using PrivoRo.Models.Common;
using System.Collections.Generic;

namespace PrivoRo.Models.Learn
{
    /// <summary>
    /// Each category carries its subcategories as a nested list, so one list of categories gives
    /// the whole two-level tree without a second lookup.
    /// </summary>
    public class LearnCategoryViewModel
    {
        public long CategoryId { get; set; }
        public string CategoryName { get; set; }
        public List<LearnSubCategoryViewModel> SubCategories { get; set; }
    }

    public class LearnSubCategoryViewModel
    {
        public long SubCategoryId { get; set; }
        public string SubCategoryName { get; set; }
    }

    /// <summary>A teacher is a user with a teacher profile; UserId is the teacher's id elsewhere (TeacherUserId, ModuleId).</summary>
    public class FindTeacherViewModel
    {
        public long TeacherProfileId { get; set; }
        public long UserId { get; set; }
        public string TeacherName { get; set; }
        public long ExpertiseId { get; set; }
    }

    /// <summary>Teachers whose name holds TeacherName and, when not 0, of that ExpertiseId.</summary>
    public class FindTeacherFilterViewModel
    {
        public string TeacherName { get; set; }
        public long ExpertiseId { get; set; }
    }

    public class TeacherLessonsRequestViewModel
    {
        public long TeacherUserId { get; set; }
    }

    /// <summary>A lesson with its series (to others only the published series).</summary>
    public class AdvancedLessonViewModel
    {
        public long LessonId { get; set; }
        public long UserId { get; set; }
        public string LessonName { get; set; }
        public long CategoryId { get; set; }
        public long LevelId { get; set; }
        public bool IsPublished { get; set; }
        public List<SeriesViewModel> SeriesDetail { get; set; }
    }

    /// <summary>
    /// Holds the same four fields as FindTeacherViewModel but is a separate type, so a field added
    /// to one does not appear in the other.
    /// </summary>
    public class TeacherProfileViewModel
    {
        public long TeacherProfileId { get; set; }
        public long UserId { get; set; }
        public string TeacherName { get; set; }
        public long ExpertiseId { get; set; }
    }

    /// <summary>A student (UserId) in a series, with the id of the student's join record.</summary>
    public class SeriesStudentViewModel
    {
        public long UserJoinedSeriesId { get; set; }
        public long UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public SeriesStudentRequestStatus Status { get; set; }
        public bool IsCompleted { get; set; }
    }

    /// <summary>A task given by the teacher UserId to the student AssignToId; Comment is the student's reply.</summary>
    public class TaskViewModel
    {
        public long TaskId { get; set; }
        public long UserId { get; set; }
        public long LessonId { get; set; }
        public long SeriesId { get; set; }
        public long AssignToId { get; set; }
        public string Title { get; set; }
        public string Comment { get; set; }
        public bool IsClosed { get; set; }
        public long CreatedOn { get; set; }
        public long SubmittedOn { get; set; }
    }

    /// <summary>One approved student of one series of the teacher's lessons.</summary>
    public class TaskLessonSeriesStudentViewModel
    {
        public long LessonId { get; set; }
        public string LessonName { get; set; }
        public long SeriesId { get; set; }
        public string SeriesName { get; set; }
        public long StudentUserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    /// <summary>A lesson with one of its series and, where the user joined it, the join record and its status.</summary>
    public class MyLessonViewModel
    {
        public long LessonId { get; set; }
        public long UserId { get; set; }
        public string LessonName { get; set; }
        public long CategoryId { get; set; }
        public long LevelId { get; set; }
        public long SeriesId { get; set; }
        public string SeriesName { get; set; }
        /// <summary>
        /// These four are strings, not numbers like TaskViewModel's CreatedOn, so comparing or
        /// sorting them orders by text; that matches time order only when every value uses the same
        /// fixed-width format.
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string TimingFrom { get; set; }
        public string TimingEnd { get; set; }
        /// <summary>
        /// Both fields are value types and cannot be null, so a row the user has not joined still
        /// holds a number here, 0 unless something else is set.
        /// </summary>
        public long UserJoinedSeriesId { get; set; }
        public SeriesStudentRequestStatus Status { get; set; }
    }

    /// <summary>A student's join record of a series; RequestedBy made the request that waits for the other side.</summary>
    public class SeriesRequestStatusViewModel
    {
        public long UserJoinedSeriesId { get; set; }
        public long SeriesId { get; set; }
        public long StudentUserId { get; set; }
        public long RequestedBy { get; set; }
        public SeriesStudentRequestStatus Status { get; set; }
        public bool IsCompleted { get; set; }
    }

    /// <summary>UserId is the student who asked, given back with the request.</summary>
    public class AskPrivateLessonViewModel
    {
        public long UserId { get; set; }
        public long TeacherUserId { get; set; }
        /// <summary>
        /// Several category ids travel in one string, unlike the single long ExpertiseId; the
        /// separator is whatever the code that builds and splits this string agrees on.
        /// </summary>
        public string CategoryIds { get; set; }
        public long ExpertiseId { get; set; }
        public string Message { get; set; }
    }

    public class CreateUpdateTeacherProfileViewModel
    {
        public long TeacherProfileId { get; set; }
        public string TeacherName { get; set; }
        public long ExpertiseId { get; set; }
    }

    public class CreateUpdateLessonViewModel
    {
        public long LessonId { get; set; }
        public string LessonName { get; set; }
        public long CategoryId { get; set; }
        public long LevelId { get; set; }
        /// <summary>
        /// Series are sent nested inside the lesson, using the same SeriesViewModel that
        /// AdvancedLessonViewModel returns, so one call can carry the lesson and all its series
        /// together.
        /// </summary>
        public List<SeriesViewModel> SeriesDetail { get; set; }
    }

    /// <summary>LessonId names the lesson AddSeries adds the series to.</summary>
    public class SeriesViewModel
    {
        public long SeriesId { get; set; }
        public long LessonId { get; set; }
        public string SeriesName { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string TimingFrom { get; set; }
        public string TimingEnd { get; set; }
        public bool IsPublished { get; set; }
    }

    public class SeriesStudentResponseViewModel
    {
        /// <summary>
        /// The students of one series are split by status into three lists, each wrapped in its own
        /// paging container, so each list carries its own paging information in one response.
        /// </summary>
        public CommonPagingResultContainer<List<SeriesStudentViewModel>> SeriestStudents { get; set; }
        public CommonPagingResultContainer<List<SeriesStudentViewModel>> SeriestPendingStudents { get; set; }
        public CommonPagingResultContainer<List<SeriesStudentViewModel>> SeriestRejectedStudents { get; set; }
    }

    public class SeriesStudentsRequestViewModel
    {
        public long SeriesId { get; set; }
        /// <summary>
        /// An int rather than SeriesStudentRequestStatus: cast to the enum, 1, 2 and 3 become
        /// Approved, Pending and Reject, while any other number casts without error but names no
        /// member.
        /// </summary>
        public int Status { get; set; }
        public long UserJoinedSeriesId { get; set; }
    }

    public class TaskFilterViewModel
    {
        public long TaskId { get; set; }
    }

    /// <summary>TaskId names the task UpdateTask changes.</summary>
    public class TaskBasicViewModel
    {
        public long TaskId { get; set; }
        public string Title { get; set; }
        public long LessonId { get; set; }
        public long SeriesId { get; set; }
        /// <summary>
        /// One string can name several students, while each TaskViewModel holds a single
        /// AssignToId; how the ids are separated is set by the code that reads this string.
        /// </summary>
        public string AssignToIds { get; set; }
    }

    public class TaskReplyViewModel
    {
        public long TaskId { get; set; }
        public string Comment { get; set; }
    }

    public class SeriesRequestViewModel
    {
        public SeriesRequest RequestType { get; set; }
        public long LessonId { get; set; }
        public long SeriesId { get; set; }
        public long StudentSeriesId { get; set; }
        public long StudentUserId { get; set; }
    }

    public class UserLessonDetailViewModel
    {
        public long UserId { get; set; }
    }

    public class PromoteLessonNotificationViewModel
    {
        public long LessonId { get; set; }
        public long SeriesId { get; set; }
        public long UserJoinedSeriesId { get; set; }
    }

    /// <summary>
    /// Numbering starts at 1, so the default 0 of an unset Status field names no member, and a
    /// check against Approved, Pending or Reject never matches it.
    /// </summary>
    public enum SeriesStudentRequestStatus
    {
        Approved = 1,
        Pending = 2,
        Reject = 3
    }

    /// <summary>
    /// Also numbered from 1, so an unset value of 0 selects neither Created nor Series.
    /// </summary>
    public enum MyLessonsListingType
    {
        Created = 1,
        Series = 2
    }
}
