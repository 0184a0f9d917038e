using System;
using System.Security.Cryptography;

namespace PrivoRo.Utilities
{
    /// <summary>Tokens hold no '_', since the business layer joins them to a user id with it.</summary>
    public static class GenerateToken
    {
        public static string GenerateSignupToken()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>A six-digit code, short enough to type in from an SMS.</summary>
        public static string GeneratePhoneVerificationToken()
        {
            return RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
        }
    }
}
