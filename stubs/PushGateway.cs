// Stand-in for the mobile push service: the push is not sent but written as a line
// "<device id>\t<device type>\t<notification id>\t<notification type>" to push.txt in the outbox folder (setting OutboxPath).
using PrivoRo.Models.Common;

namespace PrivoRo.Stubs
{
    public static class PushGateway
    {
        public static void Send(string DeviceId, DeviceType DeviceType, long NotificationId, int NotificationType)
        {
            Outbox.Append("push.txt", DeviceId + "\t" + DeviceType + "\t" + NotificationId + "\t" + NotificationType);
        }
    }
}
