/*
 * Static checks for input strings: an e-mail address, and a date or time.
 */
using System;
using System.Globalization;
using System.Net.Mail;

namespace PrivoRo.Utilities
{
    public static class CommonValidations
    {
        public static bool IsValidEmailAddress(string EmailAddress)
        {
            // The parsed address must equal the input, so input with a display name or angle
            // brackets fails, since the parsed Address is only the bare address.
            return MailAddress.TryCreate(EmailAddress, out MailAddress _Address) && _Address.Address == EmailAddress;
        }

        /// <summary>True for a date, a time of day, or both.</summary>
        public static bool ValidateDateTime(string Value)
        {
            return DateTime.TryParse(Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
        }
    }
}
