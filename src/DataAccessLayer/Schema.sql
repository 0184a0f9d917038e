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
