/*
 * Chains the UserBL steps so that each one feeds the next. The user name built here is reused for
 * sign-in, the id taken from the newest mail drives verification, and the sign-in token is turned
 * back into the user id for the profile read. Each step prints its Result, so a failure shows
 * which step stopped the chain.
 */
using PrivoRo.BusinessLayer.User;
using PrivoRo.Models.Common;
using PrivoRo.Models.User;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace PrivoRo.Example
{
    /// <summary>
    /// Signs a user up through UserBL, as the service layer would, verifies the account with the link of the mailed
    /// verification, signs in and reads the profile back. The database, mails and outbox are left in the program's
    /// output folder.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Makes the relative "mail" folder read below resolve inside the output folder,
            // wherever the program is started from.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            UserBL _UserBL = new UserBL();
            // The Ticks in UserName give every run a new address.
            UserBasicInfoViewModel _User = new UserBasicInfoViewModel()
            {
                UserName = "ana." + DateTime.UtcNow.Ticks + "@example.com", Password = "secret", AccountType = UserAccountType.Email,
                FirstName = "Ana", LastName = "Pop", DeviceType = "android", DeviceToken = "example-device"
            };

            CommonServiceResponse<SignUpSignInResult> _SignUp = _UserBL.UserSignUp(_User);
            // UserID is read from _User after the call, so it shows what UserSignUp left in the
            // model. The ?. keeps a refused sign-up from throwing here.
            Console.WriteLine("Sign-up: Result " + _SignUp.Result + ", user id " + _User.UserID + ", token " + _SignUp.Result_value?.AuthenticationToken);

            // Takes the .eml file written last, expected to be this sign-up's mail. Last throws
            // when the folder holds no .eml file.
            string _Mail = File.ReadAllText(new DirectoryInfo("mail").GetFiles("*.eml").OrderBy(f => f.LastWriteTimeUtc).Last().FullName);
            // Undoes the quoted-printable soft breaks "=\r\n" and the "=3D" escape, so a link
            // split over lines is whole again. For example, "?id=3Dab=\r\ncd" becomes "?id=abcd"
            // and group 1 is "abcd".
            string _LinkId = Regex.Match(_Mail.Replace("=\r\n", string.Empty).Replace("=3D", "="), @"\?id=([A-Za-z0-9_-]+)").Groups[1].Value;
            Console.WriteLine("Verification: Result " + _UserBL.SignupVerification(new VerificationViewModel() { VerificationToken = _LinkId }).Result);

            CommonServiceResponse<SignUpSignInResult> _SignIn = _UserBL.UserSignIn(new UserBasicInfoViewModel()
            {
                UserName = _User.UserName, Password = "secret", AccountType = UserAccountType.Email, DeviceType = "android", DeviceToken = "example-device"
            });
            Console.WriteLine("Sign-in: Result " + _SignIn.Result + ", token " + _SignIn.Result_value?.AuthenticationToken);

            // The user id comes from the token check rather than from sign-up, so the profile read
            // also depends on the token being accepted.
            long _UserId = _UserBL.IsAuthenticationTokenValid(_SignIn.Result_value?.AuthenticationToken).Result_value;
            CommonServiceResponse<UserViewModel> _Profile = _UserBL.GetUserProfileDetail(_UserId);
            Console.WriteLine("Profile: Result " + _Profile.Result + ", " + _Profile.Result_value?.FirstName + " " + _Profile.Result_value?.LastName
                + ", user code " + _Profile.Result_value?.UserCode);
        }
    }
}
