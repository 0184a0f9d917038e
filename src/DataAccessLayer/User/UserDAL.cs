/*
 * Stores and checks accounts, sessions, verification tokens, devices, contacts, addresses and the
 * region lookup lists through DbHelper. A session is a row in AuthenticationToken:
 * GetAuthenticationToken adds one for sign-up, for IsUserAlreadyExist when a non-e-mail account
 * has none and for ChangePassword, IsAuthenticationTokenValid maps a token back to a non-deleted
 * account, and LogOutUser, DeleteAccount and ChangePassword delete them. Sign-up and reset tokens
 * are rows in VerificationToken spent by setting IsUsed, while contact tokens are kept on the
 * UserContact row and cleared once verified. Tokens arrive as arguments, except the
 * GenerateSignupToken call, and are only stored and compared here.
 */
using PrivoRo.Models.Common;
using PrivoRo.Models.DeviceInfo;
using PrivoRo.Models.ManageLocation;
using PrivoRo.Models.User;
using PrivoRo.Utilities;
using System;
using System.Collections.Generic;

namespace PrivoRo.DataAccessLayer.User
{
    /// <summary>
    /// Accounts, sessions, verification tokens, devices, contacts and addresses. Verification types: 1 sign-up,
    /// 2 reset password (table VerificationToken), 3 phone contact and 4 e-mail contact (kept on the contact).
    /// </summary>
    public class UserDAL
    {
        /// <summary>
        /// UserId is aliased to UserID to fill the model's UserID property; these columns include
        /// Password and Deleted.
        /// </summary>
        private const string UserBasicColumns = "SELECT UserId AS UserID, UserName, Password, AccountType, FacebookId, FirstName, LastName, Birthday, Gender, IsAccountVerified, Deleted FROM Users ";
        /// <summary>
        /// Profile columns leave out Password, AccountType and the verification and deletion flags.
        /// </summary>
        private const string UserProfileColumns = "SELECT UserId, UserCode, UserName, FirstName, LastName, Birthday, Gender FROM Users ";
        /// <summary>The EarnBeatMaster entry whose beats a new account earns.</summary>
        private const int SignUpEarnBeatMasterId = 1;
        /// <summary>
        /// Logitude is the column name as it stands.
        /// </summary>
        private const string UserLocationColumns = "SELECT LocationId, CountryName, StateName, City, Street, Zip, Latitude, Logitude, IsPrimary FROM UserLocation ";

        public UserDAL()
        {
        }

        /// <summary>
        /// Finds the account by its user name, or for other than e-mail accounts also by FacebookId. The user row is
        /// the customer, so CustomerId is the UserId; the token is the account's latest session token, and for other than
        /// e-mail accounts a new session's when it has none left.
        /// </summary>
        public void IsUserAlreadyExist(string UserName, UserAccountType AccountType, string FacebookId, ref long UserId, ref long CustomerId, ref string AuthenticationToken, ref bool isAlreadyVerifyed)
        {
            // AccountType must match; FacebookId is only compared when it is neither null nor
            // empty, otherwise UserName alone decides, and the lowest UserId wins when several
            // rows match.
            UserBasicInfoViewModel _User = DbHelper.Single<UserBasicInfoViewModel>(UserBasicColumns
                + "WHERE AccountType = @p1 AND (UserName = @p0 OR (IFNULL(@p2, '') <> '' AND FacebookId = @p2)) ORDER BY UserId LIMIT 1",
                UserName, AccountType, FacebookId);
            if (_User == null)
            {
                // With no match the ref arguments keep whatever values the caller passed in.
                return;
            }
            UserId = _User.UserID;
            CustomerId = _User.UserID;
            isAlreadyVerifyed = _User.IsAccountVerified;
            // The newest session token is taken, with rowid breaking ties between tokens of the
            // same CreatedOn; no token yields an empty string.
            AuthenticationToken = DbHelper.Scalar<string>("SELECT Token FROM AuthenticationToken WHERE UserId = @p0 ORDER BY CreatedOn DESC, rowid DESC LIMIT 1", UserId) ?? string.Empty;
            if (AuthenticationToken == string.Empty && AccountType != UserAccountType.Email)
            {
                // An e-mail account without a session keeps an empty token; other account types
                // get a new session stored at once.
                AuthenticationToken = GetAuthenticationToken(UserId, AccountType, GenerateToken.GenerateSignupToken()).Result_value.AuthenticationToken;
            }
        }

        public CommonServiceResponse<SignUpSignInResult> GetAuthenticationToken(long UserId, UserAccountType AccountType, string AuthenticationToken)
        {
            // A plain insert, so an account can hold several sessions at once; the result is
            // always Success.
            DbHelper.Execute("INSERT INTO AuthenticationToken (Token, UserId, AccountType, CreatedOn) VALUES (@p0, @p1, @p2, @p3)",
                AuthenticationToken, UserId, AccountType, DbHelper.Now());
            return DbHelper.Success(new SignUpSignInResult() { AuthenticationToken = AuthenticationToken });
        }

        public CommonServiceResponse<bool> UpdateDeviceInfo(DeviceInfoViewModel _DeviceInfo, long UserId)
        {
            // DeviceId is the conflict key, so a device already on record moves to the current
            // user and type.
            DbHelper.Execute("INSERT INTO UserDevice (DeviceId, UserId, DeviceType) VALUES (@p0, @p1, @p2) "
                + "ON CONFLICT (DeviceId) DO UPDATE SET UserId = excluded.UserId, DeviceType = excluded.DeviceType",
                _DeviceInfo.DeviceId, UserId, _DeviceInfo.DeviceType);
            return DbHelper.Success(true);
        }

        /// <summary>Creates the account with its sign-up token, sign-up beats and first session, and writes its id into UserID.</summary>
        public CommonServiceResponse<SignUpSignInResult> UserSignUp(UserBasicInfoViewModel _UserInformation, string AuthenticationToken, string VerificationToken)
        {
            // UserCode is the highest existing code plus one, 100001 on an empty table; the new id
            // is written back into the caller's model, which the following steps read.
            _UserInformation.UserID = DbHelper.Scalar<long>("INSERT INTO Users (UserCode, UserName, AccountType, FacebookId, ServiceToken, Password, FirstName, LastName, Birthday, Gender, CreatedOn) "
                + "VALUES ((SELECT IFNULL(MAX(UserCode), 100000) + 1 FROM Users), @p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9) RETURNING UserId",
                _UserInformation.UserName, _UserInformation.AccountType, _UserInformation.FacebookId, _UserInformation.ServiceToken, _UserInformation.Password,
                _UserInformation.FirstName, _UserInformation.LastName, _UserInformation.Birthday, _UserInformation.Gender, DbHelper.Now());
            // VerificationType 1 marks the sign-up token.
            CreateVerificationToken(_UserInformation.UserID, (int)_UserInformation.AccountType, 1, VerificationToken);
            // INSERT ... SELECT copies the beats from the EarnBeatMaster row; when that row is
            // missing nothing is inserted and sign-up still succeeds.
            DbHelper.Execute("INSERT INTO BeatsTransaction (UserId, BeatType, Beats, MasterId, CreatedOn) SELECT @p0, 1, Beats, EarnBeatMasterId, @p1 FROM EarnBeatMaster WHERE EarnBeatMasterId = @p2",
                _UserInformation.UserID, DbHelper.Now(), SignUpEarnBeatMasterId);
            // The account's first session is stored and its token becomes the result.
            return GetAuthenticationToken(_UserInformation.UserID, _UserInformation.AccountType, AuthenticationToken);
        }

        public CommonServiceResponse<bool> SignupVerification(VerificationViewModel _Request)
        {
            // The account is marked verified only while an unused matching token exists, and the
            // token is spent afterwards; in the reverse order the EXISTS test would find no unused
            // token.
            return DbHelper.Changed(DbHelper.Execute("UPDATE Users SET IsAccountVerified = 1 WHERE UserId = @p0 AND EXISTS "
                + "(SELECT 1 FROM VerificationToken WHERE UserId = @p0 AND VerificationType = 1 AND Token = @p1 AND IsUsed = 0); "
                + "UPDATE VerificationToken SET IsUsed = 1 WHERE UserId = @p0 AND VerificationType = 1 AND Token = @p1 AND IsUsed = 0",
                _Request.UserId, _Request.VerificationToken), "The verification link is not valid.");
        }

        /// <summary>Stores a new sign-up token for the account; Result_value is the account's UserId.</summary>
        public CommonServiceResponse<long> ResendSignupVerificationToken(UserBasicInfoViewModel _Request, string _verificationToken)
        {
            UserBasicInfoViewModel _User = GetUserBasicDetails(_Request.UserName, (int)_Request.AccountType);
            // GetUserBasicDetails returns an empty model rather than null, so an empty UserName is
            // the not-found signal.
            if (string.IsNullOrEmpty(_User.UserName))
            {
                return DbHelper.Refused<long>("User account not found.");
            }
            // Earlier sign-up tokens are not spent, so any still-unused one keeps passing
            // SignupVerification.
            CreateVerificationToken(_User.UserID, (int)_User.AccountType, 1, _verificationToken);
            return DbHelper.Success(_User.UserID);
        }

        /// <summary>The account of that name and type; an empty model when there is none.</summary>
        public UserBasicInfoViewModel GetUserBasicDetails(string UserName, int AccountType)
        {
            // The null-coalescing fallback spares callers a null check; the lowest UserId wins
            // among duplicates.
            return DbHelper.Single<UserBasicInfoViewModel>(UserBasicColumns + "WHERE UserName = @p0 AND AccountType = @p1 ORDER BY UserId LIMIT 1", UserName, AccountType)
                ?? new UserBasicInfoViewModel();
        }

        public CommonServiceResponse<bool> LogOutUser(string AccessToken)
        {
            // Removes only this token's session; other sessions of the account stay.
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM AuthenticationToken WHERE Token = @p0", AccessToken), "Access token is not valid.");
        }

        /// <summary>Marks the token's account deleted and ends all of its sessions.</summary>
        public CommonServiceResponse<bool> DeleteAccount(string AccessToken)
        {
            // The lookup does not consult Users, so a token still mapped to an already deleted
            // account is found; no row gives 0.
            long _UserId = DbHelper.Scalar<long>("SELECT UserId FROM AuthenticationToken WHERE Token = @p0", AccessToken);
            if (_UserId == 0)
            {
                return DbHelper.Refused<bool>("Access token is not valid.");
            }
            // The row is kept and only flagged; with Deleted set, IsAuthenticationTokenValid and
            // the profile lookups reject the account.
            DbHelper.Execute("UPDATE Users SET Deleted = 1 WHERE UserId = @p0; DELETE FROM AuthenticationToken WHERE UserId = @p0", _UserId);
            return DbHelper.Success(true);
        }

        /// <summary>Result_value is the UserId of the token's account.</summary>
        public CommonServiceResponse<long> IsAuthenticationTokenValid(string AccessToken)
        {
            // The join rejects tokens of deleted accounts; no row comes back as 0, which is
            // refused.
            long _UserId = DbHelper.Scalar<long>("SELECT t.UserId FROM AuthenticationToken t JOIN Users u ON u.UserId = t.UserId WHERE t.Token = @p0 AND u.Deleted = 0", AccessToken);
            return _UserId > 0 ? DbHelper.Success(_UserId) : DbHelper.Refused<long>("Access token is not valid.");
        }

        public UserBasicInfoViewModel VerifyUserDetails(UserVerificationViewModel _Request)
        {
            // Delegates to GetUserBasicDetails, so an unknown account gives an empty model, not
            // null.
            return GetUserBasicDetails(_Request.UserName, (int)_Request.AccountType);
        }

        public bool CreateVerificationToken(long UserID, int AccountType, int VerificationType, string Token)
        {
            // True when the row was inserted; the token starts unused.
            return DbHelper.Execute("INSERT INTO VerificationToken (UserId, AccountType, VerificationType, Token, CreatedOn) VALUES (@p0, @p1, @p2, @p3, @p4)",
                UserID, AccountType, VerificationType, Token, DbHelper.Now()) > 0;
        }

        public CommonServiceResponse<bool> VerifyResetPasswordToken(string UserName, string Token)
        {
            // Only accounts of AccountType 1 and unused type 2 tokens count; the check reads the
            // token without spending it.
            long _Count = DbHelper.Scalar<long>("SELECT COUNT(*) FROM VerificationToken v JOIN Users u ON u.UserId = v.UserId "
                + "WHERE u.UserName = @p0 AND u.AccountType = 1 AND v.VerificationType = 2 AND v.Token = @p1 AND v.IsUsed = 0", UserName, Token);
            return _Count > 0 ? DbHelper.Success(true) : DbHelper.Refused<bool>("The token is not valid.");
        }

        /// <summary>Sets the password when the request carries an unused reset token of that account, and uses the token up.</summary>
        public CommonServiceResponse<bool> ResetPassword(ResetPasswordViewModel _Request)
        {
            // The password changes only when the unused reset token belongs to that user name's
            // account, and the second statement then spends that token; run the other way round,
            // the first would find no unused token.
            return DbHelper.Changed(DbHelper.Execute("UPDATE Users SET Password = @p2 WHERE UserName = @p0 AND AccountType = 1 AND UserId IN "
                + "(SELECT UserId FROM VerificationToken WHERE VerificationType = 2 AND Token = @p1 AND IsUsed = 0); "
                + "UPDATE VerificationToken SET IsUsed = 1 WHERE VerificationType = 2 AND Token = @p1 AND IsUsed = 0 AND UserId IN "
                + "(SELECT UserId FROM Users WHERE UserName = @p0 AND AccountType = 1)",
                _Request.UserName, _Request.Token ?? string.Empty, _Request.Password), "The token is not valid.");
        }

        /// <summary>Sets the password, ends the other sessions and starts one with the new token.</summary>
        public CommonServiceResponse<SignUpSignInResult> ChangePassword(ResetPasswordViewModel _Request, long UserId, string _authenticationToken)
        {
            // Deleted accounts update no row and are refused before any session is touched.
            if (DbHelper.Execute("UPDATE Users SET Password = @p1 WHERE UserId = @p0 AND Deleted = 0", UserId, _Request.Password) == 0)
            {
                return DbHelper.Refused<SignUpSignInResult>("User account not found.");
            }
            // Every session of the account ends, the current one included, before the new token is
            // stored.
            DbHelper.Execute("DELETE FROM AuthenticationToken WHERE UserId = @p0", UserId);
            // The account type is read back so the new session row records it.
            return GetAuthenticationToken(UserId, (UserAccountType)DbHelper.Scalar<int>("SELECT AccountType FROM Users WHERE UserId = @p0", UserId), _authenticationToken);
        }

        public CommonServiceResponse<UserViewModel> GetUserProfile(long UserId)
        {
            // Deleted or unknown accounts give the not-found response.
            return DbHelper.Found(DbHelper.Single<UserViewModel>(UserProfileColumns + "WHERE UserId = @p0 AND Deleted = 0", UserId), "User not found.");
        }

        public CommonServiceResponse<bool> UpdateUserProfileDetail(UserBasicInfoViewModel _Request, long UserId)
        {
            // Only name, birthday and gender change; deleted accounts are refused.
            return DbHelper.Changed(DbHelper.Execute("UPDATE Users SET FirstName = @p1, LastName = @p2, Birthday = @p3, Gender = @p4 WHERE UserId = @p0 AND Deleted = 0",
                UserId, _Request.FirstName, _Request.LastName, _Request.Birthday, _Request.Gender), "User not found.");
        }

        /// <summary>ModuleId is the other user.</summary>
        public CommonServiceResponse<UserViewModel> GetOtherUserProfile(ModuleIdRequestModel _Request, long UserId)
        {
            // The caller's UserId is not used; deleted or unknown targets give not-found.
            return GetUserProfile(_Request.ModuleId);
        }

        /// <summary>Adds an unverified e-mail contact; UserName is the first name the mail greets.</summary>
        public CommonServiceResponse<long> CreateEmailIdWithVerificationCode(UserEmailIdViewModel _Request, long UserId, string _verificationToken, string IPAddress, out string UserName)
        {
            // UserName comes out null when the account has no first name.
            UserName = DbHelper.Scalar<string>("SELECT FirstName FROM Users WHERE UserId = @p0", UserId);
            // ContactType 1 is e-mail; the token is stored on the contact itself for
            // VerifyUserContact to match.
            return DbHelper.Success(DbHelper.Scalar<long>("INSERT INTO UserContact (UserId, ContactType, EmailAddress, VerificationToken, IPAddress, CreatedOn) "
                + "VALUES (@p0, 1, @p1, @p2, @p3, @p4) RETURNING ContactId", UserId, _Request.EmailAddress, _verificationToken, IPAddress, DbHelper.Now()));
        }

        /// <summary>ContactVerificationType 4 checks an e-mail contact's token, 3 a phone contact's.</summary>
        public CommonServiceResponse<bool> VerifyUserContact(string Token, long UserId, int ContactVerificationType)
        {
            // 4 maps to ContactType 1, e-mail, and any other value to 2, phone; clearing the token
            // after success means the same code cannot verify again.
            return DbHelper.Changed(DbHelper.Execute("UPDATE UserContact SET IsVerified = 1, VerificationToken = NULL WHERE UserId = @p0 AND ContactType = @p1 AND VerificationToken = @p2",
                UserId, ContactVerificationType == 4 ? 1 : 2, Token), "The verification code is not valid.");
        }

        /// <summary>Adds an unverified phone contact; UserName is the account's first name.</summary>
        public CommonServiceResponse<long> CreatePhoneNumberWithVerificationCode(UserPhoneViewModel _Request, long UserId, string _verificationToken, string IPAddress, out string UserName)
        {
            UserName = DbHelper.Scalar<string>("SELECT FirstName FROM Users WHERE UserId = @p0", UserId);
            // ContactType 2 is phone, with the country code stored apart from the number.
            return DbHelper.Success(DbHelper.Scalar<long>("INSERT INTO UserContact (UserId, ContactType, PhoneNumber, CountryCode, VerificationToken, IPAddress, CreatedOn) "
                + "VALUES (@p0, 2, @p1, @p2, @p3, @p4, @p5) RETURNING ContactId", UserId, _Request.PhoneNumber, _Request.CountryCode, _verificationToken, IPAddress, DbHelper.Now()));
        }

        public CommonServiceResponse<bool> DeleteContactDetail(long ContactId, long UserId)
        {
            // Only the caller's own contact can be deleted; zero rows is refused.
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM UserContact WHERE ContactId = @p0 AND UserId = @p1", ContactId, UserId), "Contact not found.");
        }

        /// <summary>Makes the contact (ContactType 1 or 2) or the address (ContactType 3) the primary one of its kind.</summary>
        public CommonServiceResponse<bool> SetPrimaryContactDetail(SetContactPrimaryViewModel _Request, long UserId)
        {
            // IsPrimary = (id = @p0) sets 1 on the chosen row and 0 on the caller's other rows of
            // that kind in one statement; the EXISTS guard leaves everything unchanged for an id
            // that is not the caller's, so the old primary survives. For addresses @p2 is bound
            // but not referenced.
            string _Sql = _Request.ContactType == 3
                ? "UPDATE UserLocation SET IsPrimary = (LocationId = @p0) WHERE UserId = @p1 AND EXISTS (SELECT 1 FROM UserLocation WHERE LocationId = @p0 AND UserId = @p1)"
                : "UPDATE UserContact SET IsPrimary = (ContactId = @p0) WHERE UserId = @p1 AND ContactType = @p2 AND EXISTS "
                    + "(SELECT 1 FROM UserContact WHERE ContactId = @p0 AND UserId = @p1 AND ContactType = @p2)";
            return DbHelper.Changed(DbHelper.Execute(_Sql, _Request.ContactId, UserId, _Request.ContactType), "Contact not found.");
        }

        /// <summary>Deletes the contacts (ContactType 1 or 2) or addresses (ContactType 3) whose ids ContactIds lists, comma separated.</summary>
        public CommonServiceResponse<bool> DeleteContactsDetail(SetContactPrimaryViewModel _Request, long UserId)
        {
            // One statement per id, choosing the address or contact table by ContactType like
            // SetPrimaryContactDetail.
            string _Sql = _Request.ContactType == 3
                ? "DELETE FROM UserLocation WHERE LocationId = @p0 AND UserId = @p1"
                : "DELETE FROM UserContact WHERE ContactId = @p0 AND UserId = @p1 AND ContactType = @p2";
            int _Deleted = 0;
            // Entries are trimmed and empty ones dropped, so "3, 5,,7" deletes ids 3, 5 and 7; a
            // non-numeric entry makes Convert.ToInt64 throw.
            foreach (string _ContactId in _Request.ContactIds.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                _Deleted += DbHelper.Execute(_Sql, Convert.ToInt64(_ContactId), UserId, _Request.ContactType);
            }
            // The deletions are summed, so the request is refused only when none of the ids
            // removed a row.
            return DbHelper.Changed(_Deleted, "Contact not found.");
        }

        /// <summary>
        /// Stores a new token on the contact. For an e-mail contact UserName is the contact's address, which the
        /// business layer mails the link to; for a phone, it is the account's first name.
        /// </summary>
        public CommonServiceResponse<bool> RsendContactVerificationToken(SetContactPrimaryViewModel _Request, long UserId, string _verificationToken, out string phoneNumber, out string countryCode, out string UserName)
        {
            // A missing or foreign contact gives an empty row, so the out values come back null
            // and the update below changes nothing and is refused.
            UserContactRow _Contact = DbHelper.Single<UserContactRow>("SELECT c.EmailAddress, c.PhoneNumber, c.CountryCode, u.FirstName FROM UserContact c JOIN Users u ON u.UserId = c.UserId "
                + "WHERE c.ContactId = @p0 AND c.UserId = @p1 AND c.ContactType = @p2", _Request.ContactId, UserId, _Request.ContactType) ?? new UserContactRow();
            phoneNumber = _Contact.PhoneNumber;
            countryCode = _Contact.CountryCode;
            // ContactType 1 returns the e-mail address; any other type returns the account's first
            // name.
            UserName = _Request.ContactType == 1 ? _Contact.EmailAddress : _Contact.FirstName;
            // IsVerified is reset to 0, so the contact stays unverified until the new token is
            // confirmed; the token binds @p2 and the type @p3.
            return DbHelper.Changed(DbHelper.Execute("UPDATE UserContact SET VerificationToken = @p2, IsVerified = 0 WHERE ContactId = @p0 AND UserId = @p1 AND ContactType = @p3",
                _Request.ContactId, UserId, _verificationToken, _Request.ContactType), "Contact not found.");
        }

        public CommonServiceResponse<List<RegionViewModel>> GetRegionList()
        {
            // Regions are the top of the lookup chain; each lower list takes its parent's id in
            // ModuleId.
            return DbHelper.Success(DbHelper.Query<RegionViewModel>("SELECT RegionId, RegionName FROM Region ORDER BY RegionName"));
        }

        public CommonServiceResponse<List<CountryViewModel>> GetCountryList(FilterViewModel _Request, long UserId)
        {
            // ModuleId is the RegionId whose countries are listed; UserId is not used.
            return DbHelper.Success(DbHelper.Query<CountryViewModel>("SELECT CountryId, CountryName FROM Country WHERE RegionId = @p0 ORDER BY CountryName", _Request.ModuleId));
        }

        public CommonServiceResponse<List<StateViewModel>> GetStateList(FilterViewModel _Request, long UserId)
        {
            // ModuleId is the CountryId whose states are listed.
            return DbHelper.Success(DbHelper.Query<StateViewModel>("SELECT StateId, StateName FROM State WHERE CountryId = @p0 ORDER BY StateName", _Request.ModuleId));
        }

        public CommonServiceResponse<List<CityViewModel>> GetCityList(FilterViewModel _Request, long UserId)
        {
            // ModuleId is the StateId whose cities are listed.
            return DbHelper.Success(DbHelper.Query<CityViewModel>("SELECT CityId, CityName FROM City WHERE StateId = @p0 ORDER BY CityName", _Request.ModuleId));
        }

        public CommonServiceResponse<long> AddUserLocation(UserLocationViewModel _Request, long UserId, string IPAddress)
        {
            // The new location starts without IsPrimary set; SetPrimaryContactDetail with
            // ContactType 3 chooses the primary one.
            return DbHelper.Success(DbHelper.Scalar<long>("INSERT INTO UserLocation (UserId, CountryName, StateName, City, Street, Zip, Latitude, Logitude, IPAddress, CreatedOn) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9) RETURNING LocationId",
                UserId, _Request.CountryName, _Request.StateName, _Request.City, _Request.Street, _Request.Zip, _Request.Latitude, _Request.Logitude, IPAddress, DbHelper.Now()));
        }

        public CommonServiceResponse<List<UserLocationViewModel>> GetUserLocationList(long UserId)
        {
            // All of the caller's addresses, oldest first.
            return DbHelper.Success(DbHelper.Query<UserLocationViewModel>(UserLocationColumns + "WHERE UserId = @p0 ORDER BY LocationId", UserId));
        }

        public CommonServiceResponse<bool> DeleteUserLocation(long LocationId, long UserId)
        {
            // Only the caller's own location can be deleted; zero rows is refused.
            return DbHelper.Changed(DbHelper.Execute("DELETE FROM UserLocation WHERE LocationId = @p0 AND UserId = @p1", LocationId, UserId), "Location not found.");
        }

        /// <summary>Accounts whose first or last name holds the text in Filter.</summary>
        public CommonServiceResponse<CommonPagingResultContainer<List<SearchUserViewModel>>> SearchUser(CommonPagingFilterRequest<string> _Request, long UserId)
        {
            // First and last name are joined with a space, nulls read as empty, so the text can
            // span both, as in "Ann B"; deleted accounts are skipped.
            return DbHelper.Success(DbHelper.Page<SearchUserViewModel>("SELECT UserId, UserCode, FirstName, LastName FROM Users "
                + "WHERE Deleted = 0 AND (IFNULL(FirstName, '') || ' ' || IFNULL(LastName, '')) LIKE @p0 ORDER BY FirstName, LastName, UserId",
                _Request.PageIndex, "%" + _Request.Filter + "%"));
        }

        public CommonServiceResponse<UserBasicInfoViewModel> GetUserInfoForBeatsExchange(long UserId)
        {
            // Returns the account type but no password; deleted accounts give not-found.
            return DbHelper.Found(DbHelper.Single<UserBasicInfoViewModel>("SELECT UserId AS UserID, UserName, AccountType, FirstName, LastName FROM Users WHERE UserId = @p0 AND Deleted = 0", UserId),
                "User not found.");
        }

        public CommonServiceResponse<UserViewModel> GetUserInfoForBeatsExchangeByCode(long UserCode)
        {
            // UserCode is the sequential number assigned at sign-up, distinct from UserId.
            return DbHelper.Found(DbHelper.Single<UserViewModel>(UserProfileColumns + "WHERE UserCode = @p0 AND Deleted = 0", UserCode), "User not found.");
        }

        /// <summary>
        /// Row shape for the contact and first-name join in RsendContactVerificationToken.
        /// </summary>
        private class UserContactRow
        {
            public string EmailAddress { get; set; }
            public string PhoneNumber { get; set; }
            public string CountryCode { get; set; }
            public string FirstName { get; set; }
        }
    }
}
