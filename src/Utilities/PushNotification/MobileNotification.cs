using PrivoRo.DataAccessLayer.Notification;
using PrivoRo.Models.DeviceInfo;
using System;

namespace PrivoRo.Utilities.PushNotification
{
    /// <summary>
    /// Stores a notification for the user and pushes it to each of the user's devices. The callers notify of what is
    /// already done, so a failure here is logged and not thrown.
    /// </summary>
    public static class MobileNotification
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public static void SendNotification(long UserId, int NotificationType)
        {
            try
            {
                NotificationDAL _NotificationDAL = new NotificationDAL();
                long _NotificationId = _NotificationDAL.AddNotification(UserId, NotificationType);
                foreach (DeviceInfoViewModel _Device in _NotificationDAL.GetUserDeviceList(UserId))
                {
                    Stubs.PushGateway.Send(_Device.DeviceId, _Device.DeviceType, _NotificationId, NotificationType);
                }
            }
            catch (Exception _Exe)
            {
                logger.Error(_Exe);
            }
        }
    }
}
