using PrivoRo.DataAccessLayer.Notification;
using PrivoRo.Models.DeviceInfo;

namespace PrivoRo.Utilities.PushNotification
{
    /// <summary>Stores a notification for the user and pushes it to each of the user's devices.</summary>
    public static class MobileNotification
    {
        public static void SendNotification(long UserId, int NotificationType)
        {
            NotificationDAL _NotificationDAL = new NotificationDAL();
            long _NotificationId = _NotificationDAL.AddNotification(UserId, NotificationType);
            foreach (DeviceInfoViewModel _Device in _NotificationDAL.GetUserDeviceList(UserId))
            {
                Stubs.PushGateway.Send(_Device.DeviceId, _Device.DeviceType, _NotificationId, NotificationType);
            }
        }
    }
}
