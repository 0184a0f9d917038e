/*
 * Builds one HTML mail from a fixed sender and the given recipient lists and sends it
 * synchronously, either over SMTP or into a configured pickup folder.
 */
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net.Mail;

namespace PrivoRo.Utilities
{
    /// <summary>
    /// Sends HTML mail through SmtpClient. With the MailPickupDirectory setting, every mail is written there as
    /// an .eml file instead.
    /// </summary>
    public class EmailSender
    {
        private const string SenderAddress = "no-reply@privoro.example";

        public bool SendMailMessage(List<string> To, List<string> Cc, List<string> Bcc, string Subject, string Body)
        {
            using (MailMessage _Message = new MailMessage())
            using (SmtpClient _Client = new SmtpClient())
            {
                _Message.From = new MailAddress(SenderAddress);
                // To must not be null, whereas a null Cc or Bcc is skipped.
                To.ForEach(_Message.To.Add);
                Cc?.ForEach(_Message.CC.Add);
                Bcc?.ForEach(_Message.Bcc.Add);
                _Message.Subject = Subject;
                _Message.Body = Body;
                _Message.IsBodyHtml = true;

                string _PickupDirectory = ConfigurationManager.AppSettings["MailPickupDirectory"];
                if (!string.IsNullOrEmpty(_PickupDirectory))
                {
                    _Client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                    // CreateDirectory makes the folder if it is missing, and FullName gives the
                    // absolute path that the pickup setting requires.
                    _Client.PickupDirectoryLocation = Directory.CreateDirectory(_PickupDirectory).FullName;
                }
                // Send throws on failure, so the method either returns true or throws.
                _Client.Send(_Message);
                return true;
            }
        }
    }
}
