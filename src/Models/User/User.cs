/*
 * Data shapes for accounts. They cover sign-up and sign-in details with the authentication token
 * that results, account verification and password reset. They also cover the profile and search
 * views of a user, and the requests for the user's e-mail, phone and primary contact. AccountType
 * decides which sign-in details a request relies on, as UserAccountType describes.
 */
namespace PrivoRo.Models.User
{
    public class UserBasicInfoViewModel
    {
        public long UserID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public UserAccountType AccountType { get; set; }
        public string FacebookId { get; set; }
        public string ServiceToken { get; set; }
        public string DeviceToken { get; set; }
        public string DeviceType { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Birthday { get; set; }
        public int Gender { get; set; }
        public bool IsAccountVerified { get; set; }
        public int Deleted { get; set; }
    }

    public class SignUpSignInResult
    {
        /// <summary>
        /// The token returned from sign-up and sign-in.
        /// </summary>
        public string AuthenticationToken { get; set; }
    }

    public class VerificationViewModel
    {
        public long UserId { get; set; }
        public string VerificationToken { get; set; }
    }

    public class ResetPasswordViewModel
    {
        public string UserName { get; set; }
        public string Token { get; set; }
        public string Password { get; set; }
    }

    public class UserVerificationViewModel
    {
        public string UserName { get; set; }
        public UserAccountType AccountType { get; set; }
    }

    public class UserViewModel
    {
        public long UserId { get; set; }
        /// <summary>
        /// UserCode is a number separate from UserId and also appears in search results.
        /// </summary>
        public long UserCode { get; set; }
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Birthday { get; set; }
        public int Gender { get; set; }
    }

    public class SearchUserViewModel
    {
        public long UserId { get; set; }
        public long UserCode { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    public class UserEmailIdViewModel
    {
        public string EmailAddress { get; set; }
    }

    public class UserPhoneViewModel
    {
        public string PhoneNumber { get; set; }
        /// <summary>
        /// The country code is kept apart from PhoneNumber.
        /// </summary>
        public string CountryCode { get; set; }
    }

    /// <summary>
    /// ContactType: 1 an e-mail address, 2 a phone number, 3 an address (UserLocationViewModel).
    /// </summary>
    public class SetContactPrimaryViewModel
    {
        public long ContactId { get; set; }
        /// <summary>
        /// Chooses which kind of contact ContactId refers to, so the same id is looked up among
        /// e-mails, phones or addresses according to this value.
        /// </summary>
        public int ContactType { get; set; }
        public string ContactIds { get; set; }
    }

    /// <summary>
    /// How an account signs in: with an e-mail address and password, or as any other (device or social) account.
    /// </summary>
    public enum UserAccountType
    {
        /// <summary>
        /// Values start at 1, so an AccountType left at its default of 0 is neither kind.
        /// </summary>
        Email = 1,
        DeviceToken = 2
    }
}
