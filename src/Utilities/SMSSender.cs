namespace PrivoRo.Utilities
{
    public class SMSResult
    {
        public bool Success { get; set; }
    }

    /// <summary>Hands a text message to the SMS gateway.</summary>
    public static class SMSSender
    {
        public static SMSResult sendSMS(string ToNumber, string Text)
        {
            return new SMSResult() { Success = Stubs.SmsGateway.Send(ToNumber, Text) };
        }
    }
}
