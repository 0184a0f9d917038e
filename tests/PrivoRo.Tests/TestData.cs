using PrivoRo.BusinessLayer.User;
using PrivoRo.Models.User;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrivoRo.Tests
{
    /// <summary>
    /// The test run's database file, mail pickup folder, outbox and media store start empty in the test output folder; users
    /// are signed up through UserBL as the service would.
    /// </summary>
    public static class TestData
    {
        [ModuleInitializer]
        public static void StartEmpty()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            File.Delete("privoro-tests.db");
            foreach (string _Folder in new[] { "mail", "outbox", "media" })
            {
                if (Directory.Exists(_Folder))
                {
                    Directory.Delete(_Folder, true);
                }
            }
        }

        public static string NewEmail()
        {
            return Guid.NewGuid().ToString("N") + "@test.example";
        }

        /// <summary>Signs up a new e-mail account with an Android device and verifies it with the mailed link; returns its request.</summary>
        public static UserBasicInfoViewModel SignUp(string FirstName = "Ana")
        {
            UserBasicInfoViewModel _User = new UserBasicInfoViewModel()
            {
                UserName = NewEmail(), Password = "secret", AccountType = UserAccountType.Email, FirstName = FirstName,
                LastName = "Pop", DeviceType = "android", DeviceToken = Guid.NewGuid().ToString("N")
            };
            Assert.Equal(1, new UserBL().UserSignUp(_User).Result);
            Assert.Equal(1, new UserBL().SignupVerification(new VerificationViewModel() { VerificationToken = LinkId(LastMailTo(_User.UserName)) }).Result);
            return _User;
        }

        public static long NewUserId(string FirstName = "Ana")
        {
            return SignUp(FirstName).UserID;
        }

        /// <summary>The id of the verification link in a mail.</summary>
        public static string LinkId(string Mail)
        {
            return Regex.Match(Mail, @"\?id=([A-Za-z0-9_-]+)").Groups[1].Value;
        }

        /// <summary>The text of the last mail to the address, soft line breaks and =3D of quoted-printable undone.</summary>
        public static string LastMailTo(string Address)
        {
            string _Mail = Directory.GetFiles("mail", "*.eml").OrderBy(File.GetLastWriteTimeUtc).Select(File.ReadAllText).Last(m => m.Contains("To: " + Address));
            return _Mail.Replace("=\r\n", string.Empty).Replace("=3D", "=");
        }

        public static string[] OutboxLines(string FileName)
        {
            string _Path = Path.Combine("outbox", FileName);
            return File.Exists(_Path) ? File.ReadAllLines(_Path) : new string[0];
        }
    }
}
