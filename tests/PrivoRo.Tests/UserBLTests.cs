/*
 * xUnit tests that drive UserBL through its public methods and check the outcomes in the database,
 * through DbHelper, and in the mail, SMS and push outboxes that TestData reads back. Most tests
 * build a fresh user with TestData helpers, so each works on its own rows. Several tests chain
 * calls in order: sign up, read the mailed link or code, verify with it, then sign in. A Result of
 * 1 marks success and 0 failure, and sign-in refusals are told apart by ErrorCode (103, 104, 106).
 */
using PrivoRo.BusinessLayer.User;
using PrivoRo.DataAccessLayer;
using PrivoRo.Models.Beats;
using PrivoRo.Models.Common;
using PrivoRo.Models.DeviceInfo;
using PrivoRo.Models.ManageLocation;
using PrivoRo.Models.User;
using PrivoRo.Utilities.PushNotification;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace PrivoRo.Tests
{
    public class UserBLTests
    {
        /// <summary>
        /// xUnit creates a new instance of the test class for every test, so each test gets its own
        /// UserBL object.
        /// </summary>
        private readonly UserBL _UserBL = new UserBL();

        /// <summary>
        /// Signs in with an email account, an "ios" device and a device token built from the user
        /// name. It returns the whole response so callers can read either Result_value or
        /// Error_value.
        /// </summary>
        private CommonServiceResponse<SignUpSignInResult> SignIn(string UserName, string Password)
        {
            return _UserBL.UserSignIn(new UserBasicInfoViewModel() { UserName = UserName, Password = Password, AccountType = UserAccountType.Email, DeviceType = "ios", DeviceToken = "d" + UserName });
        }

        [Fact]
        public void SignUpWithEmailGivesATokenAndMailsTheLinkThatSignInWaitsFor()
        {
            // TestData.NewEmail gives a fresh address, so the duplicate checks below only meet
            // this test's own sign-up.
            UserBasicInfoViewModel _User = new UserBasicInfoViewModel() { UserName = TestData.NewEmail(), Password = "secret", AccountType = UserAccountType.Email, FirstName = "Ana", DeviceType = "android", DeviceToken = "dev" };

            CommonServiceResponse<SignUpSignInResult> _Response = _UserBL.UserSignUp(_User);

            Assert.Equal(1, _Response.Result);
            // UserSignUp writes the new id back into the view model it was given, which is why
            // _User.UserID is set after the call.
            Assert.True(_User.UserID > 0);
            Assert.Equal(_User.UserID, _UserBL.IsAuthenticationTokenValid(_Response.Result_value.AuthenticationToken).Result_value);
            // Until the mailed link is used, sign-in is refused with 103, the same code that an
            // unverified account gets further down.
            Assert.Equal(103, SignIn(_User.UserName, "secret").Error_value.ErrorCode);
            // The verification token is pulled from the last mail sent to this address with
            // TestData.LinkId.
            Assert.Equal(1, _UserBL.SignupVerification(new VerificationViewModel() { VerificationToken = TestData.LinkId(TestData.LastMailTo(_User.UserName)) }).Result);
            Assert.Equal("User account with this email already exist.", _UserBL.UserSignUp(_User).Error_value.ErrorText);
            // Upper-casing the name still hits the duplicate check, and the sign-in after it
            // succeeds, so both lookups ignore the case of the address.
            _User.UserName = _User.UserName.ToUpperInvariant();
            Assert.Equal("User account with this email already exist.", _UserBL.UserSignUp(_User).Error_value.ErrorText);
            Assert.Equal(1, SignIn(_User.UserName, "secret").Result);
        }

        [Fact]
        public void SignUpWithASocialAccountTwiceGivesTheSameAccount()
        {
            // A social sign-up uses the DeviceToken account type with no password, and FacebookId
            // gets a fresh value so the account is new for this test.
            UserBasicInfoViewModel _User = new UserBasicInfoViewModel() { UserName = "fb-user", FacebookId = TestData.NewEmail(), AccountType = UserAccountType.DeviceToken, DeviceType = "android", DeviceToken = "dev" };

            string _First = _UserBL.UserSignUp(_User).Result_value.AuthenticationToken;
            CommonServiceResponse<SignUpSignInResult> _Again = _UserBL.UserSignUp(_User);

            Assert.Equal(1, _Again.Result);
            // Signing up again with the same social id returns the same token rather than creating
            // a second account.
            Assert.Equal(_First, _Again.Result_value.AuthenticationToken);
            Assert.Equal(_User.UserID, _UserBL.IsAuthenticationTokenValid(_First).Result_value);
            Assert.Equal(1, _UserBL.LogOutUser(_First).Result);
            // After logout, signing up again issues a token that still resolves to the same user
            // id.
            Assert.Equal(_User.UserID, _UserBL.IsAuthenticationTokenValid(_UserBL.UserSignUp(_User).Result_value.AuthenticationToken).Result_value);
        }

        [Fact]
        public void ResentSignUpLinkVerifiesOnce()
        {
            // The user from TestData.SignUp signs in with the password "secret", as later tests
            // show.
            UserBasicInfoViewModel _User = TestData.SignUp();

            CommonServiceResponse<long> _Resent = _UserBL.ResendSignupVerificationToken(new UserBasicInfoViewModel() { UserName = _User.UserName, AccountType = UserAccountType.Email });
            string _Link = TestData.LinkId(TestData.LastMailTo(_User.UserName));

            // The resend call returns the id of the user it mailed.
            Assert.Equal(_User.UserID, _Resent.Result_value);
            Assert.Equal(1, _UserBL.SignupVerification(new VerificationViewModel() { VerificationToken = _Link }).Result);
            // The link is single use: a second use gives 0, just like a token that was never
            // issued.
            Assert.Equal(0, _UserBL.SignupVerification(new VerificationViewModel() { VerificationToken = _Link }).Result);
            Assert.Equal(0, _UserBL.SignupVerification(new VerificationViewModel() { VerificationToken = "not-a-link" }).Result);
        }

        [Fact]
        public void SignInLogOutAndDeleteAccount()
        {
            UserBasicInfoViewModel _User = TestData.SignUp();

            string _Token = SignIn(_User.UserName, "secret").Result_value.AuthenticationToken;
            Assert.Equal(_User.UserID, _UserBL.IsAuthenticationTokenValid(_Token).Result_value);
            Assert.Equal(1, _UserBL.LogOutUser(_Token).Result);
            // After logout the old token no longer validates (Result 0).
            Assert.Equal(0, _UserBL.IsAuthenticationTokenValid(_Token).Result);

            // A new sign-in is needed here because the earlier token was ended by the logout.
            Assert.Equal(1, _UserBL.DeleteAccount(SignIn(_User.UserName, "secret").Result_value.AuthenticationToken).Result);
            // Once the account is deleted, sign-in is refused with 104.
            Assert.Equal(104, SignIn(_User.UserName, "secret").Error_value.ErrorCode);
        }

        [Fact]
        public void SignInRefusesAWrongPasswordAnUnknownAndAnUnverifiedAccount()
        {
            UserBasicInfoViewModel _User = TestData.SignUp();

            // A wrong password and an unknown address both give 106, so the response does not
            // reveal whether the account exists.
            Assert.Equal(106, SignIn(_User.UserName, "wrong").Error_value.ErrorCode);
            Assert.Equal(106, SignIn(TestData.NewEmail(), "secret").Error_value.ErrorCode);
            // Clears the verification flag straight in the database, with @p0 bound to the user
            // id, to reach the unverified path.
            DbHelper.Execute("UPDATE Users SET IsAccountVerified = 0 WHERE UserId = @p0", _User.UserID);
            Assert.Equal(103, SignIn(_User.UserName, "secret").Error_value.ErrorCode);
        }

        [Fact]
        public void RegisteredDeviceReceivesTheUsersPushes()
        {
            long _UserId = TestData.NewUserId();
            string _DeviceId = "device-" + _UserId;

            // The device is registered for a bare user id from TestData.NewUserId, without any
            // sign-in.
            Assert.Equal(1, _UserBL.UpdateDeviceInfo(new DeviceInfoViewModel() { DeviceId = _DeviceId, DeviceType = DeviceType.iOS }, _UserId).Result);
            MobileNotification.SendNotification(_UserId, 1);

            // The push outbox holds tab-separated lines. The test expects one that starts with the
            // device id and "iOS" and ends with the value 1.
            Assert.Contains(TestData.OutboxLines("push.txt"), l => l.StartsWith(_DeviceId + "\tiOS\t") && l.EndsWith("\t1"));
        }

        [Fact]
        public void ForgottenPasswordIsResetWithTheMailedTokenOnce()
        {
            UserBasicInfoViewModel _User = TestData.SignUp();

            Assert.Equal(1, _UserBL.VerifyUserDetails(new UserVerificationViewModel() { UserName = _User.UserName, AccountType = UserAccountType.Email }).Result);
            // The reset token is taken from the mail body: the hex digits after "code is: ".
            string _Token = Regex.Match(TestData.LastMailTo(_User.UserName), "code is: ([0-9a-f]+)").Groups[1].Value;
            ResetPasswordViewModel _Reset = new ResetPasswordViewModel() { UserName = _User.UserName, Token = _Token, Password = "new-secret" };

            // Verifying the token does not use it up, because the reset at the next success still
            // accepts it.
            Assert.Equal(1, _UserBL.VerifyResetPasswordToken(_Reset).Result);
            // A reset with a wrong token fails and leaves the real token usable.
            Assert.Equal(0, _UserBL.ResetPassword(new ResetPasswordViewModel() { UserName = _User.UserName, Token = "wrong", Password = "x" }).Result);
            Assert.Equal(1, _UserBL.ResetPassword(_Reset).Result);
            Assert.Equal(1, SignIn(_User.UserName, "new-secret").Result);
            // After a successful reset the same token is refused, both for reset and for
            // verification.
            Assert.Equal(0, _UserBL.ResetPassword(new ResetPasswordViewModel() { UserName = _User.UserName, Token = _Token, Password = "again" }).Result);
            Assert.Equal(0, _UserBL.VerifyResetPasswordToken(_Reset).Result);
        }

        [Fact]
        public void ChangedPasswordEndsTheOldSession()
        {
            UserBasicInfoViewModel _User = TestData.SignUp();
            string _OldToken = SignIn(_User.UserName, "secret").Result_value.AuthenticationToken;

            // ChangePassword takes the user id apart from the model and returns a fresh
            // authentication token.
            CommonServiceResponse<SignUpSignInResult> _Changed = _UserBL.ChangePassword(new ResetPasswordViewModel() { UserName = _User.UserName, Password = "changed" }, _User.UserID);

            Assert.Equal(_User.UserID, _UserBL.IsAuthenticationTokenValid(_Changed.Result_value.AuthenticationToken).Result_value);
            // The token issued before the change no longer validates.
            Assert.Equal(0, _UserBL.IsAuthenticationTokenValid(_OldToken).Result);
            Assert.Equal(1, SignIn(_User.UserName, "changed").Result);
        }

        [Fact]
        public void ProfileIsEditedAndSeenByOthers()
        {
            long _UserId = TestData.NewUserId();

            Assert.Equal(1, _UserBL.UpdateUserProfileDetail(new UserBasicInfoViewModel() { FirstName = "Ioana", LastName = "Rus", Gender = 2 }, _UserId).Result);

            Assert.Equal("Rus", _UserBL.GetUserProfileDetail(_UserId).Result_value.LastName);
            UserViewModel _Seen = _UserBL.GetOtherUserProfile(new ModuleIdRequestModel() { ModuleId = _UserId }, TestData.NewUserId()).Result_value;
            Assert.Equal("Ioana", _Seen.FirstName);
            Assert.Equal(2, _Seen.Gender);
            // An id of -1 matches no profile, so the lookup returns Result 0.
            Assert.Equal(0, _UserBL.GetOtherUserProfile(new ModuleIdRequestModel() { ModuleId = -1 }, _UserId).Result);
        }

        [Fact]
        public void SearchUserFindsByNamePaged()
        {
            // A random suffix makes the name unique, so only the 11 users created next can match
            // the search.
            string _Name = "Zed" + System.Guid.NewGuid().ToString("N").Substring(0, 8);
            for (int i = 0; i < 11; i++)
            {
                TestData.NewUserId(_Name);
            }

            CommonPagingResultContainer<System.Collections.Generic.List<SearchUserViewModel>> _Page2 = _UserBL.SearchUser(new CommonPagingFilterRequest<string>() { PageIndex = 2, Filter = _Name }, 0).Result_value;

            // LatestCount is the total number of matches (11), while page 2 holds just one of
            // them.
            Assert.Equal(11, _Page2.LatestCount);
            Assert.Single(_Page2.SearchResult);
        }

        [Fact]
        public void EmailAndPhoneContactsAreVerifiedWithWhatWasSent()
        {
            long _UserId = TestData.NewUserId();
            string _Address = TestData.NewEmail();

            // ContactType 1 is the value used for email contacts in these tests. The create call
            // returns the new contact id.
            long _EmailId = _UserBL.CreateEmailIdWithVerificationCode(new UserEmailIdViewModel() { EmailAddress = _Address }, _UserId, "127.0.0.1").Result_value;
            Assert.Equal(1, _UserBL.ResendContactVerification(new SetContactPrimaryViewModel() { ContactId = _EmailId, ContactType = 1 }, _UserId).Result);
            Assert.Equal(1, _UserBL.VerifyEmailVerificationCode(new VerificationViewModel() { VerificationToken = TestData.LinkId(TestData.LastMailTo(_Address)) }).Result);

            // The phone number is "7" followed by the user id zero-padded to eight digits, so user
            // 42 gives "700000042", a different number for each user.
            string _Phone = "7" + _UserId.ToString("D8");
            Assert.True(_UserBL.CreatePhoneNumberWithVerificationCode(new UserPhoneViewModel() { PhoneNumber = _Phone, CountryCode = "+40" }, _UserId, "127.0.0.1").Result_value > 0);
            // SMS outbox lines start with the country code and the number, and the code is the
            // last space-separated word.
            string _Code = TestData.OutboxLines("sms.txt").Last(l => l.StartsWith("+40" + _Phone)).Split(' ').Last();
            // The wrong code is picked so that it can never equal the real one.
            Assert.Equal(0, _UserBL.VerifyPhoneNumber("000000" == _Code ? "111111" : "000000", _UserId).Result);
            Assert.Equal(1, _UserBL.VerifyPhoneNumber(_Code, _UserId).Result);
        }

        [Fact]
        public void PrimaryContactIsSetAndContactsAreDeletedOnlyByTheirOwner()
        {
            long _UserId = TestData.NewUserId();
            long _First = _UserBL.CreateEmailIdWithVerificationCode(new UserEmailIdViewModel() { EmailAddress = TestData.NewEmail() }, _UserId, "ip").Result_value;
            long _Second = _UserBL.CreateEmailIdWithVerificationCode(new UserEmailIdViewModel() { EmailAddress = TestData.NewEmail() }, _UserId, "ip").Result_value;

            Assert.Equal(1, _UserBL.SetPrimaryContactDetail(new SetContactPrimaryViewModel() { ContactId = _Second, ContactType = 1 }, _UserId).Result);
            // The IsPrimary flag is read back from the UserContact table to confirm the change.
            Assert.Equal(1, DbHelper.Scalar<long>("SELECT IsPrimary FROM UserContact WHERE ContactId = @p0", _Second));
            // Another user cannot delete the contact (Result 0).
            Assert.Equal(0, _UserBL.DeleteContactDetail(_First, TestData.NewUserId()).Result);
            Assert.Equal(1, _UserBL.DeleteContactDetail(_First, _UserId).Result);
            // ContactIds is a comma-and-space separated list. It still contains _First, which is
            // already deleted, and the call reports 1.
            Assert.Equal(1, _UserBL.DeleteContactsDetail(new SetContactPrimaryViewModel() { ContactIds = _First + ", " + _Second, ContactType = 1 }, _UserId).Result);
            // Afterwards no contacts are left for this user.
            Assert.Equal(0, DbHelper.Scalar<long>("SELECT COUNT(*) FROM UserContact WHERE UserId = @p0", _UserId));
        }

        [Fact]
        public void RegionsCountriesStatesAndCitiesFollowTheirParent()
        {
            Assert.Contains(_UserBL.GetRegionList().Result_value, r => r.RegionName == "Europe");
            // Each lookup passes a parent id in ModuleId and depends on seeded reference data.
            // Assert.Equal compares the sequences, so the names must come back in exactly this
            // order.
            Assert.Equal(new[] { "Germany", "Romania" }, _UserBL.GetCountryList(new FilterViewModel() { ModuleId = 1 }, 0).Result_value.Select(c => c.CountryName));
            Assert.Equal(new[] { "Bucharest", "Cluj" }, _UserBL.GetStateList(new FilterViewModel() { ModuleId = 1 }, 0).Result_value.Select(s => s.StateName));
            Assert.Equal("Cluj-Napoca", _UserBL.GetCityList(new FilterViewModel() { ModuleId = 1 }, 0).Result_value.Single().CityName);
        }

        [Fact]
        public void OwnAddressesAreAddedListedAndDeleted()
        {
            long _UserId = TestData.NewUserId();
            UserLocationViewModel _Address = new UserLocationViewModel() { CountryName = "Romania", StateName = "Cluj", City = "Cluj-Napoca", Street = "Str. Memorandumului 1", Zip = "400114", Latitude = 46.77, Logitude = 23.59 };

            long _LocationId = _UserBL.AddUserLocation(_Address, _UserId, "ip").Result_value;

            Assert.Equal("Str. Memorandumului 1", _UserBL.GetUserLocationList(_UserId).Result_value.Single(l => l.LocationId == _LocationId).Street);
            // A delete by a user who does not own the location fails, and the location stays
            // listed.
            Assert.Equal(0, _UserBL.DeleteUserLocation(_LocationId, TestData.NewUserId()).Result);
            Assert.Equal(1, _UserBL.DeleteUserLocation(_LocationId, _UserId).Result);
            // After the owner deletes it, the list is empty but not null.
            Assert.Empty(_UserBL.GetUserLocationList(_UserId).Result_value);
        }

        [Fact]
        public void BeatsExchangeFindsTheUserByIdAndByCode()
        {
            long _UserId = TestData.NewUserId("Mara");

            // The lookup by id fills FirstName but, as checked below, leaves Password null.
            UserBasicInfoViewModel _ById = _UserBL.GetUserInfoForBeatsExchange(new BeatsExchangeUserDetailViewModel() { UserId = _UserId }, 0).Result_value;
            // UserCode is read from the profile so the same user can be found again by code.
            long _Code = _UserBL.GetUserProfileDetail(_UserId).Result_value.UserCode;

            Assert.Equal("Mara", _ById.FirstName);
            Assert.Null(_ById.Password);
            Assert.Equal(_UserId, _UserBL.GetUserInfoForBeatsExchangeByCode(new BeatsExchangeUserDetailViewModel() { UserCode = _Code }, 0).Result_value.UserId);
        }
    }
}
