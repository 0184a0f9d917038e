-- The database of the data layer, applied once per database by DbHelper. Dates and times are Unix seconds.

-- User
CREATE TABLE IF NOT EXISTS Users (
    UserId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserCode INTEGER NOT NULL UNIQUE,
    UserName TEXT NOT NULL,
    AccountType INTEGER NOT NULL,
    FacebookId TEXT,
    ServiceToken TEXT,
    Password TEXT,
    FirstName TEXT,
    LastName TEXT,
    Birthday TEXT,
    Gender INTEGER NOT NULL DEFAULT 0,
    IsAccountVerified INTEGER NOT NULL DEFAULT 0,
    Deleted INTEGER NOT NULL DEFAULT 0,
    CreatedOn INTEGER NOT NULL
);
CREATE TABLE IF NOT EXISTS AuthenticationToken (
    Token TEXT PRIMARY KEY,
    UserId INTEGER NOT NULL,
    AccountType INTEGER NOT NULL,
    CreatedOn INTEGER NOT NULL
);
-- VerificationType: 1 sign-up, 2 reset password.
CREATE TABLE IF NOT EXISTS VerificationToken (
    VerificationTokenId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    AccountType INTEGER NOT NULL,
    VerificationType INTEGER NOT NULL,
    Token TEXT NOT NULL,
    IsUsed INTEGER NOT NULL DEFAULT 0,
    CreatedOn INTEGER NOT NULL
);
CREATE TABLE IF NOT EXISTS UserDevice (
    DeviceId TEXT PRIMARY KEY,
    UserId INTEGER NOT NULL,
    DeviceType INTEGER NOT NULL
);
-- ContactType: 1 e-mail address, 2 phone number.
CREATE TABLE IF NOT EXISTS UserContact (
    ContactId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    ContactType INTEGER NOT NULL,
    EmailAddress TEXT,
    PhoneNumber TEXT,
    CountryCode TEXT,
    VerificationToken TEXT,
    IsVerified INTEGER NOT NULL DEFAULT 0,
    IsPrimary INTEGER NOT NULL DEFAULT 0,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL
);
CREATE TABLE IF NOT EXISTS UserLocation (
    LocationId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    CountryName TEXT NOT NULL,
    StateName TEXT NOT NULL,
    City TEXT NOT NULL,
    Street TEXT NOT NULL,
    Zip TEXT NOT NULL,
    Latitude REAL NOT NULL,
    Logitude REAL NOT NULL,
    IsPrimary INTEGER NOT NULL DEFAULT 0,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL
);
CREATE TABLE IF NOT EXISTS Region (RegionId INTEGER PRIMARY KEY, RegionName TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS Country (CountryId INTEGER PRIMARY KEY, RegionId INTEGER NOT NULL, CountryName TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS State (StateId INTEGER PRIMARY KEY, CountryId INTEGER NOT NULL, StateName TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS City (CityId INTEGER PRIMARY KEY, StateId INTEGER NOT NULL, CityName TEXT NOT NULL);
INSERT OR IGNORE INTO Region VALUES (1, 'Europe'), (2, 'North America');
INSERT OR IGNORE INTO Country VALUES (1, 1, 'Romania'), (2, 1, 'Germany'), (3, 2, 'United States');
INSERT OR IGNORE INTO State VALUES (1, 1, 'Cluj'), (2, 1, 'Bucharest'), (3, 2, 'Bavaria'), (4, 3, 'California');
INSERT OR IGNORE INTO City VALUES (1, 1, 'Cluj-Napoca'), (2, 2, 'Bucharest'), (3, 3, 'Munich'), (4, 4, 'Los Angeles');

-- Notifications that MobileNotification stores for a user, with the devices they are pushed to (UserDevice).
CREATE TABLE IF NOT EXISTS Notification (
    NotificationId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    NotificationType INTEGER NOT NULL,
    IsSeen INTEGER NOT NULL DEFAULT 0,
    CreatedOn INTEGER NOT NULL
);

-- Learn
CREATE TABLE IF NOT EXISTS LearnCategory (CategoryId INTEGER PRIMARY KEY, CategoryName TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS LearnSubCategory (SubCategoryId INTEGER PRIMARY KEY, CategoryId INTEGER NOT NULL, SubCategoryName TEXT NOT NULL);
INSERT OR IGNORE INTO LearnCategory VALUES (1, 'Instruments'), (2, 'Voice'), (3, 'Theory'), (4, 'Production');
INSERT OR IGNORE INTO LearnSubCategory VALUES (1, 1, 'Guitar'), (2, 1, 'Piano'), (3, 1, 'Drums'), (4, 1, 'Violin'), (5, 2, 'Singing'),
    (6, 2, 'Choir'), (7, 3, 'Harmony'), (8, 3, 'Composition'), (9, 4, 'Recording'), (10, 4, 'Mixing');
CREATE TABLE IF NOT EXISTS TeacherProfile (
    TeacherProfileId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL UNIQUE,
    TeacherName TEXT,
    ExpertiseId INTEGER NOT NULL DEFAULT 0,
    CreatedOn INTEGER NOT NULL
);
-- A student's (UserId) request to a teacher for a private lesson.
CREATE TABLE IF NOT EXISTS PrivateLessonRequest (
    PrivateLessonRequestId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    TeacherUserId INTEGER NOT NULL,
    CategoryIds TEXT NOT NULL,
    ExpertiseId INTEGER NOT NULL,
    Message TEXT NOT NULL,
    UserTimeStamp INTEGER NOT NULL,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL
);
-- UserId is the teacher who owns the lesson.
CREATE TABLE IF NOT EXISTS Lesson (
    LessonId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    LessonName TEXT,
    CategoryId INTEGER NOT NULL DEFAULT 0,
    LevelId INTEGER NOT NULL DEFAULT 0,
    IsPublished INTEGER NOT NULL DEFAULT 0,
    CreatedOn INTEGER NOT NULL
);
-- A series of a lesson: its dates and times of day as given.
CREATE TABLE IF NOT EXISTS LessonSeries (
    SeriesId INTEGER PRIMARY KEY AUTOINCREMENT,
    LessonId INTEGER NOT NULL,
    SeriesName TEXT,
    StartDate TEXT,
    EndDate TEXT,
    TimingFrom TEXT,
    TimingEnd TEXT,
    IsPublished INTEGER NOT NULL DEFAULT 0,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL
);
-- Who joined a series. Status: 1 approved, 2 pending, 3 rejected (SeriesStudentRequestStatus); RequestedBy made the pending request.
CREATE TABLE IF NOT EXISTS SeriesStudent (
    SeriesStudentId INTEGER PRIMARY KEY AUTOINCREMENT,
    SeriesId INTEGER NOT NULL,
    StudentUserId INTEGER NOT NULL,
    Status INTEGER NOT NULL,
    RequestedBy INTEGER NOT NULL,
    IsCompleted INTEGER NOT NULL DEFAULT 0,
    CreatedOn INTEGER NOT NULL,
    UNIQUE (SeriesId, StudentUserId)
);
-- A task the teacher UserId gives one student (AssignToId) of a series; Comment is the student's reply.
CREATE TABLE IF NOT EXISTS LearnTask (
    TaskId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    LessonId INTEGER NOT NULL,
    SeriesId INTEGER NOT NULL,
    AssignToId INTEGER NOT NULL,
    Title TEXT NOT NULL,
    Comment TEXT,
    IsClosed INTEGER NOT NULL DEFAULT 0,
    IPAddress TEXT,
    ReplyIPAddress TEXT,
    CreatedOn INTEGER NOT NULL,
    SubmittedOn INTEGER NOT NULL DEFAULT 0
);
