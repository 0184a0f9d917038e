-- The database of the data layer, applied once per database by DbHelper. Dates and times are Unix seconds.

-- User
CREATE TABLE IF NOT EXISTS Users (
    UserId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserCode INTEGER NOT NULL UNIQUE,
    UserName TEXT NOT NULL COLLATE NOCASE,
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

-- Discuss
-- A topic is published when written; its author toggles IsPublished.
CREATE TABLE IF NOT EXISTS Topic (
    TopicId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    Title TEXT NOT NULL,
    IsPublished INTEGER NOT NULL DEFAULT 1,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL
);
-- CommentType: 1 text, 2 audio, 3 video, 4 image.
CREATE TABLE IF NOT EXISTS TopicComment (
    CommentId INTEGER PRIMARY KEY AUTOINCREMENT,
    TopicId INTEGER NOT NULL,
    UserId INTEGER NOT NULL,
    CommentType INTEGER NOT NULL,
    CommentText TEXT,
    MediaURL TEXT,
    UserTimeStamp INTEGER NOT NULL,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL
);
CREATE TABLE IF NOT EXISTS TopicLike (
    TopicId INTEGER NOT NULL,
    UserId INTEGER NOT NULL,
    CreatedOn INTEGER NOT NULL,
    PRIMARY KEY (TopicId, UserId)
);

-- Space
-- A space is at one of its owner's addresses (UserLocation); new spaces are unpublished.
CREATE TABLE IF NOT EXISTS Space (
    SpaceId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    LocationId INTEGER NOT NULL,
    Title TEXT NOT NULL,
    IsPublished INTEGER NOT NULL DEFAULT 0,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL
);
-- The 16 rents of a space, RentIndex 0-15 in the order they were given.
CREATE TABLE IF NOT EXISTS SpaceRent (
    SpaceId INTEGER NOT NULL,
    RentIndex INTEGER NOT NULL,
    Rent REAL NOT NULL,
    CurrencyId INTEGER NOT NULL,
    PRIMARY KEY (SpaceId, RentIndex)
);
CREATE TABLE IF NOT EXISTS SpaceFavourite (
    FavouriteId INTEGER PRIMARY KEY AUTOINCREMENT,
    SpaceId INTEGER NOT NULL,
    UserId INTEGER NOT NULL,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL,
    UNIQUE (SpaceId, UserId)
);
-- A visit appointment UserId asked for; the contacts are the visitor's UserContact rows (0 = none).
CREATE TABLE IF NOT EXISTS SpaceMeeting (
    MeetingId INTEGER PRIMARY KEY AUTOINCREMENT,
    SpaceId INTEGER NOT NULL,
    UserId INTEGER NOT NULL,
    ScheduleDate INTEGER NOT NULL,
    EmailContactId INTEGER NOT NULL DEFAULT 0,
    PhoneContactId INTEGER NOT NULL DEFAULT 0,
    CreatedOn INTEGER NOT NULL
);
CREATE TRIGGER IF NOT EXISTS SpaceDeleted AFTER DELETE ON Space
BEGIN
    DELETE FROM SpaceRent WHERE SpaceId = old.SpaceId;
    DELETE FROM SpaceFavourite WHERE SpaceId = old.SpaceId;
    DELETE FROM SpaceMeeting WHERE SpaceId = old.SpaceId;
END;

-- Media
CREATE TABLE IF NOT EXISTS Media (MediaId INTEGER PRIMARY KEY AUTOINCREMENT, UserId INTEGER NOT NULL, Module INTEGER NOT NULL, ModuleId INTEGER NOT NULL, TypeOfMedia INTEGER NOT NULL, MediaURL TEXT, MediaURL_S TEXT, MediaURL_T TEXT, IPAddress TEXT, CreatedOn INTEGER NOT NULL);

-- Band
CREATE TABLE IF NOT EXISTS BandCategory (CategoryId INTEGER PRIMARY KEY, CategoryName TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS BandSubCategory (SubCategoryId INTEGER PRIMARY KEY, CategoryId INTEGER NOT NULL, SubCategoryName TEXT NOT NULL);
INSERT OR IGNORE INTO BandCategory VALUES (1, 'Rock'), (2, 'Jazz'), (3, 'Pop'), (4, 'Electronic');
INSERT OR IGNORE INTO BandSubCategory VALUES (1, 1, 'Hard Rock'), (2, 1, 'Punk'), (3, 1, 'Indie'), (4, 2, 'Swing'), (5, 2, 'Bebop'),
    (6, 2, 'Fusion'), (7, 3, 'Synth Pop'), (8, 3, 'Dance Pop'), (9, 4, 'House'), (10, 4, 'Techno');
-- UserId is the owner; the owner is also a member (BandMember) from the band's creation on.
CREATE TABLE IF NOT EXISTS Band (
    BandId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    CategoryId INTEGER NOT NULL,
    SubCategoryId INTEGER NOT NULL DEFAULT 0,
    BandTitle TEXT NOT NULL,
    Description TEXT,
    IsPublished INTEGER NOT NULL DEFAULT 0,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL
);
CREATE TABLE IF NOT EXISTS BandMember (
    BandId INTEGER NOT NULL,
    UserId INTEGER NOT NULL,
    CreatedOn INTEGER NOT NULL,
    PRIMARY KEY (BandId, UserId)
);
CREATE TABLE IF NOT EXISTS BandFavorite (
    FavoriteId INTEGER PRIMARY KEY AUTOINCREMENT,
    BandId INTEGER NOT NULL,
    UserId INTEGER NOT NULL,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL,
    UNIQUE (BandId, UserId)
);

-- QRCodeAlbum: albums (a lookup list; AlbumCode is the content of the album's QR code), the users' favourite
-- albums, the NFC song cards by chip UID and the album each card is linked to (one a card).
CREATE TABLE IF NOT EXISTS Album (
    AlbumId INTEGER PRIMARY KEY,
    AlbumCode TEXT NOT NULL UNIQUE,
    HashKey TEXT NOT NULL UNIQUE,
    AlbumTitle TEXT NOT NULL,
    ArtistName TEXT NOT NULL
);
CREATE TABLE IF NOT EXISTS FavoriteAlbum (
    UserId INTEGER NOT NULL,
    AlbumId INTEGER NOT NULL,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL,
    PRIMARY KEY (UserId, AlbumId)
);
CREATE TABLE IF NOT EXISTS SongCard (
    SongCardId INTEGER PRIMARY KEY AUTOINCREMENT,
    NFCUID TEXT NOT NULL UNIQUE,
    CreatedOn INTEGER NOT NULL
);
CREATE TABLE IF NOT EXISTS NFCAlbumLink (
    NFCAlbumLinkId INTEGER PRIMARY KEY AUTOINCREMENT,
    SongCardId INTEGER NOT NULL UNIQUE,
    AlbumId INTEGER NOT NULL,
    LinkHashKey TEXT NOT NULL,
    CreatedOn INTEGER NOT NULL
);
INSERT OR IGNORE INTO Album VALUES
    (1, 'PRA-0001', '45e71d7f9b958f4666f15db768facda6', 'Night Rehearsal', 'The Cluj Quartet'),
    (2, 'PRA-0002', '29c459559677060c8238d00837a46294', 'Somes Blues', 'Ana Pop'),
    (3, 'PRA-0003', '37e3a8880179ccc754a76a3fd2a46ea3', 'Room Nine Sessions', 'Bucharest Brass');

-- OffenceData: content reported by a user (UserId) other than its owner; ModuleType in the CMModules numbering.
CREATE TABLE IF NOT EXISTS ReportedData (
    ReportId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    ModuleType INTEGER NOT NULL,
    ModuleId INTEGER NOT NULL,
    ModuleOwnerId INTEGER NOT NULL,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL,
    UNIQUE (UserId, ModuleType, ModuleId)
);

-- ForSale
CREATE TABLE IF NOT EXISTS ForSaleCategory (CategoryId INTEGER PRIMARY KEY, CategoryName TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS ForSaleSubCategory (SubCategoryId INTEGER PRIMARY KEY, CategoryId INTEGER NOT NULL, SubCategoryName TEXT NOT NULL);
INSERT OR IGNORE INTO ForSaleCategory VALUES (1, 'Instruments'), (2, 'Audio'), (3, 'Accessories');
INSERT OR IGNORE INTO ForSaleSubCategory VALUES (1, 1, 'Guitars'), (2, 1, 'Keyboards'), (3, 1, 'Drums'), (4, 1, 'Wind instruments'),
    (5, 2, 'Amplifiers'), (6, 2, 'Microphones'), (7, 2, 'Mixers'), (8, 2, 'Speakers'),
    (9, 3, 'Cables'), (10, 3, 'Cases'), (11, 3, 'Stands');
-- UserId is the seller, LocationId one of the seller's UserLocation rows; new items start unpublished.
CREATE TABLE IF NOT EXISTS Equipment (
    EquipmentId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    CategoryId INTEGER NOT NULL,
    SubCategoryId INTEGER NOT NULL DEFAULT 0,
    LocationId INTEGER NOT NULL,
    Title TEXT NOT NULL,
    Description TEXT,
    EquipmentPrice REAL NOT NULL,
    CurrencyId INTEGER NOT NULL,
    IsPublished INTEGER NOT NULL DEFAULT 0,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL
);
CREATE TABLE IF NOT EXISTS EquipmentFavourite (
    FavouriteId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    EquipmentId INTEGER NOT NULL,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL,
    UNIQUE (UserId, EquipmentId)
);

-- Read
CREATE TABLE IF NOT EXISTS Article (
    ArticleId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    ArticleTitle TEXT NOT NULL,
    Description TEXT NOT NULL,
    IsPublished INTEGER NOT NULL DEFAULT 1,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL
);
CREATE TABLE IF NOT EXISTS FavoriteArticle (
    FavoriteId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    ArticleId INTEGER NOT NULL,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL,
    UNIQUE (UserId, ArticleId)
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

-- Play
-- A performance owned by UserId; a band's when ModuleType is 1 (ModuleTypes.Band), ModuleId then being the BandId, and
-- managed by the band's members too. New performances are unpublished.
CREATE TABLE IF NOT EXISTS Performance (
    PlayId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    ModuleType INTEGER NOT NULL,
    ModuleId INTEGER NOT NULL DEFAULT 0,
    Title TEXT NOT NULL,
    DateRangeStart INTEGER NOT NULL,
    DateRangeEnd INTEGER NOT NULL,
    StartTime INTEGER NOT NULL,
    IsPublished INTEGER NOT NULL DEFAULT 0,
    CreatedOn INTEGER NOT NULL
);
-- One interest of a user in a performance, of the InterestType the user gave.
CREATE TABLE IF NOT EXISTS PerformanceInterest (
    InterestId INTEGER PRIMARY KEY AUTOINCREMENT,
    PlayId INTEGER NOT NULL,
    UserId INTEGER NOT NULL,
    InterestType INTEGER NOT NULL,
    CreatedOn INTEGER NOT NULL,
    UNIQUE (PlayId, UserId)
);
CREATE TRIGGER IF NOT EXISTS PerformanceDeleted AFTER DELETE ON Performance
BEGIN
    DELETE FROM PerformanceInterest WHERE PlayId = old.PlayId;
END;

-- Patronage
-- The artist profile of a band (one a band), owned by the band's owner (UserId); new profiles are unpublished
-- with every feature on. ImageURL and BannerURL are uploaded files (ArtistProfileMediaUpdate Type 1 and 2).
CREATE TABLE IF NOT EXISTS ArtistProfile (
    ArtistProfileId INTEGER PRIMARY KEY AUTOINCREMENT,
    BandId INTEGER NOT NULL UNIQUE,
    UserId INTEGER NOT NULL,
    Description TEXT,
    ImageURL TEXT,
    BannerURL TEXT,
    IsPublished INTEGER NOT NULL DEFAULT 0,
    DonationEnabled INTEGER NOT NULL DEFAULT 1,
    MessageEnabled INTEGER NOT NULL DEFAULT 1,
    MemberRequestEnabled INTEGER NOT NULL DEFAULT 1,
    CreatedOn INTEGER NOT NULL
);
CREATE TABLE IF NOT EXISTS ArtistFollow (
    ArtistProfileId INTEGER NOT NULL,
    UserId INTEGER NOT NULL,
    CreatedOn INTEGER NOT NULL,
    PRIMARY KEY (ArtistProfileId, UserId)
);
-- The caller's last visit of a profile (a newer visit replaces the row, so rowid orders them).
CREATE TABLE IF NOT EXISTS ArtistProfileVisit (
    UserId INTEGER NOT NULL,
    ArtistProfileId INTEGER NOT NULL,
    VisitedOn INTEGER NOT NULL,
    PRIMARY KEY (UserId, ArtistProfileId)
);
-- A conversation UserId opened with ArtistUserId, a member of the profile's band.
CREATE TABLE IF NOT EXISTS ArtistMessageWindow (
    WindowId INTEGER PRIMARY KEY AUTOINCREMENT,
    ArtistProfileId INTEGER NOT NULL,
    UserId INTEGER NOT NULL,
    ArtistUserId INTEGER NOT NULL,
    CreatedOn INTEGER NOT NULL,
    UNIQUE (ArtistProfileId, UserId, ArtistUserId)
);
-- AmountPerMonth is LutePerMonth / 10; a deleted plan stays (IsDeleted 1) for the subscriptions that name it.
CREATE TABLE IF NOT EXISTS DonationPlan (
    DonationPlanId INTEGER PRIMARY KEY AUTOINCREMENT,
    ArtistProfileId INTEGER NOT NULL,
    Title TEXT NOT NULL,
    Description TEXT,
    MinMonthSupport INTEGER NOT NULL,
    LutePerMonth REAL NOT NULL,
    AmountPerMonth REAL NOT NULL,
    IsDeleted INTEGER NOT NULL DEFAULT 0,
    CreatedOn INTEGER NOT NULL
);
-- A patron's (UserId) subscription to a plan. Status 1 pending: the payment site, not this code, settles it.
CREATE TABLE IF NOT EXISTS DonationSubscription (
    SubscriptionId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    DonationPlanId INTEGER NOT NULL,
    ArtistProfileId INTEGER NOT NULL,
    StartDate INTEGER NOT NULL,
    EndDate INTEGER NOT NULL,
    BookingCode TEXT NOT NULL UNIQUE,
    Status INTEGER NOT NULL DEFAULT 1,
    CreatedOn INTEGER NOT NULL
);
-- UserId asks to join the profile's band. Status 1 pending, 2 accepted (UserId joins BandMember), 3 declined.
CREATE TABLE IF NOT EXISTS ArtistMemberRequest (
    ArtistProfileId INTEGER NOT NULL,
    UserId INTEGER NOT NULL,
    Skills TEXT NOT NULL,
    Description TEXT,
    BandMemberSince INTEGER NOT NULL,
    Status INTEGER NOT NULL DEFAULT 1,
    CreatedOn INTEGER NOT NULL,
    PRIMARY KEY (ArtistProfileId, UserId)
);

-- SocialMedia: the SoundCloud tracks and YouTube videos a user links to a module (Module in the CMModules numbering).
CREATE TABLE IF NOT EXISTS SoundCloudTrack (
    TrackId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    Module INTEGER NOT NULL,
    ModuleId INTEGER NOT NULL,
    SoundCloudTrackId TEXT NOT NULL,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL
);
CREATE TABLE IF NOT EXISTS YouTubeVideo (
    VideoId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    Module INTEGER NOT NULL,
    ModuleId INTEGER NOT NULL,
    YouTubeVideoId TEXT NOT NULL,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL
);

-- Record
CREATE TABLE IF NOT EXISTS ProducerServiceMaster (ServiceId INTEGER PRIMARY KEY, ServiceName TEXT NOT NULL);
INSERT OR IGNORE INTO ProducerServiceMaster VALUES (1, 'Recording'), (2, 'Mixing'), (3, 'Mastering'), (4, 'Arrangement'), (5, 'Beat making');
-- One profile a user (UserId the owner); LocationId is one of the owner's UserLocation rows, ContactEmailId and
-- ContactPhoneId the owner's UserContact rows of type 1 and 2 (0 = none).
CREATE TABLE IF NOT EXISTS Producer (
    ProducerId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL UNIQUE,
    CompanyName TEXT,
    LocationId INTEGER NOT NULL,
    ContactEmailId INTEGER NOT NULL DEFAULT 0,
    ContactPhoneId INTEGER NOT NULL DEFAULT 0,
    CreatedOn INTEGER NOT NULL
);
-- A master service (ServiceId) or, with ServiceId 0, a service of its own title; new services are unpublished.
-- Others see a producer once one of its services is published.
CREATE TABLE IF NOT EXISTS ProducerService (
    ProducerServiceId INTEGER PRIMARY KEY AUTOINCREMENT,
    ProducerId INTEGER NOT NULL,
    ServiceId INTEGER NOT NULL DEFAULT 0,
    ServiceTitle TEXT,
    IsPublished INTEGER NOT NULL DEFAULT 0,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL
);
CREATE TABLE IF NOT EXISTS ProducerFavourite (
    FavouriteId INTEGER PRIMARY KEY AUTOINCREMENT,
    ProducerId INTEGER NOT NULL,
    UserId INTEGER NOT NULL,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL,
    UNIQUE (ProducerId, UserId)
);
-- Written by UserId; IsAttached when the producer shows it on the profile.
CREATE TABLE IF NOT EXISTS ProducerTestimonial (
    TestimonialId INTEGER PRIMARY KEY AUTOINCREMENT,
    ProducerId INTEGER NOT NULL,
    UserId INTEGER NOT NULL,
    Testimonial TEXT NOT NULL,
    IsAttached INTEGER NOT NULL DEFAULT 0,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL
);
-- The kinds of "my music" media that are shared: MediaType 1 a SoundCloudTrack (MediaId = TrackId), 2 a YouTubeVideo
-- (MediaId = VideoId). UserId, the media's owner, shares it with ShareWithId, a member of the band BandId.
CREATE TABLE IF NOT EXISTS MediaShareMaster (MediaType INTEGER PRIMARY KEY, MediaTypeName TEXT NOT NULL);
INSERT OR IGNORE INTO MediaShareMaster VALUES (1, 'Audio'), (2, 'Video');
CREATE TABLE IF NOT EXISTS MediaShare (
    MediaId INTEGER NOT NULL,
    MediaType INTEGER NOT NULL,
    ShareWithId INTEGER NOT NULL,
    BandId INTEGER NOT NULL,
    UserId INTEGER NOT NULL,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL,
    PRIMARY KEY (MediaId, MediaType, ShareWithId)
);

-- BandBox, Booking and Calender
-- The BandBox buildings and their rooms are lookup lists; a room's Rent is the price of an hour in CurrencyId.
CREATE TABLE IF NOT EXISTS Building (BuildingId INTEGER PRIMARY KEY, BuildingName TEXT NOT NULL, Street TEXT NOT NULL, City TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS Room (RoomId INTEGER PRIMARY KEY, BuildingId INTEGER NOT NULL, RoomName TEXT NOT NULL, Capacity INTEGER NOT NULL, Rent REAL NOT NULL, CurrencyId INTEGER NOT NULL);
INSERT OR IGNORE INTO Building VALUES (1, 'BandBox Cluj', 'Str. Fabricii 12', 'Cluj-Napoca'), (2, 'BandBox Bucharest', 'Str. Lipscani 40', 'Bucharest');
INSERT OR IGNORE INTO Room VALUES (1, 1, 'Room A', 4, 15, 1), (2, 1, 'Room B', 6, 20, 1), (3, 1, 'Studio', 10, 35, 1), (4, 2, 'Room 1', 5, 18, 1), (5, 2, 'Room 2', 8, 25, 1);
-- A room booked by UserId; it is stored unpaid (the payment site marks it paid) at the room's rent for its hours.
CREATE TABLE IF NOT EXISTS Booking (
    BookingId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    RoomId INTEGER NOT NULL,
    StartDate INTEGER NOT NULL,
    EndDate INTEGER NOT NULL,
    Amount REAL NOT NULL,
    CurrencyId INTEGER NOT NULL,
    IsPaid INTEGER NOT NULL DEFAULT 0,
    CreatedOn INTEGER NOT NULL
);
CREATE TABLE IF NOT EXISTS RoomWaitingList (
    WaitingId INTEGER PRIMARY KEY AUTOINCREMENT,
    RoomId INTEGER NOT NULL,
    UserId INTEGER NOT NULL,
    Description TEXT,
    CreatedOn INTEGER NOT NULL,
    UNIQUE (RoomId, UserId)
);
-- A calendar event UserId declined: Type (EventType 1 booking, 2 visit appointment, 3 performance, 4 lesson series) and EventId.
CREATE TABLE IF NOT EXISTS EventDecline (
    Type INTEGER NOT NULL,
    EventId INTEGER NOT NULL,
    UserId INTEGER NOT NULL,
    CreatedOn INTEGER NOT NULL,
    PRIMARY KEY (Type, EventId, UserId)
);

-- Beats and Lute
-- Beats are points. Each row is one user's: BeatType 1 earned (MasterId an EarnBeatMaster), 2 spent (MasterId a
-- RedeemBeatMaster, promoting the item ModuleType/ModuleId: CMModules Band to Read, 10 SoundCloudTrack, 11 YouTubeVideo).
-- Beats paid between users are a spent row of the payer and an earned row of the payee (MasterId 0, OtherUserId the other).
CREATE TABLE IF NOT EXISTS EarnBeatMaster (EarnBeatMasterId INTEGER PRIMARY KEY, Title TEXT NOT NULL, Beats REAL NOT NULL);
CREATE TABLE IF NOT EXISTS RedeemBeatMaster (RedeemBeatMasterId INTEGER PRIMARY KEY, Title TEXT NOT NULL, Beats REAL NOT NULL);
INSERT OR IGNORE INTO EarnBeatMaster VALUES (1, 'Sign up', 50);
INSERT OR IGNORE INTO RedeemBeatMaster VALUES (1, 'Promote for a day', 10), (2, 'Promote for a week', 50), (3, 'Promote for a month', 150);
CREATE TABLE IF NOT EXISTS BeatsTransaction (
    TransactionId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    BeatType INTEGER NOT NULL,
    Beats REAL NOT NULL,
    MasterId INTEGER NOT NULL DEFAULT 0,
    ModuleType INTEGER NOT NULL DEFAULT 0,
    ModuleId INTEGER NOT NULL DEFAULT 0,
    OtherUserId INTEGER NOT NULL DEFAULT 0,
    CreatedOn INTEGER NOT NULL
);
-- Lute: 1 bought, 2 earned from patrons (the wallet a user asks to sell from).
CREATE TABLE IF NOT EXISTS LuteWallet (WalletId INTEGER PRIMARY KEY, WalletTitle TEXT NOT NULL);
INSERT OR IGNORE INTO LuteWallet VALUES (1, 'Bought lute'), (2, 'Earned lute');
-- TransactionType 'credit' or 'debit'; Status 1 pending, 2 paid (set by the payment site, found by TransactionToken).
CREATE TABLE IF NOT EXISTS LuteTransaction (
    TransactionId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    WalletId INTEGER NOT NULL,
    TransactionType TEXT NOT NULL,
    TransactionAmount REAL NOT NULL,
    ModuleType INTEGER NOT NULL,
    ModuleId INTEGER NOT NULL,
    TransactionToken TEXT UNIQUE,
    Status INTEGER NOT NULL DEFAULT 1,
    CreatedOn INTEGER NOT NULL
);
CREATE TABLE IF NOT EXISTS LuteSellInquiry (
    InquiryId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    WalletId INTEGER NOT NULL,
    Description TEXT,
    CreatedOn INTEGER NOT NULL
);

-- CommonUtilities
-- A user's (UserId) rating, 1 to 5, of the row ModuleId of a module (CMModules numbering) owned by OwnerId; one a user and row.
CREATE TABLE IF NOT EXISTS Rating (
    RatingId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserId INTEGER NOT NULL,
    Module INTEGER NOT NULL,
    ModuleId INTEGER NOT NULL,
    OwnerId INTEGER NOT NULL,
    Rating INTEGER NOT NULL,
    IPAddress TEXT,
    CreatedOn INTEGER NOT NULL,
    UNIQUE (UserId, Module, ModuleId)
);
