// Stand-in for the SMS gateway: the message is not sent but written as a line "<number>\t<text>" to sms.txt in the
// outbox folder (setting OutboxPath).
namespace PrivoRo.Stubs
{
    public static class SmsGateway
    {
        public static bool Send(string ToNumber, string Text)
        {
            Outbox.Append("sms.txt", ToNumber + "\t" + Text);
            return true;
        }
    }
}
