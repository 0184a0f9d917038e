/*
 * Inserts one notification row per call and returns its new id, and separately lists a user's
 * registered devices; the two methods share no state.
 */
using PrivoRo.Models.DeviceInfo;
using System.Collections.Generic;

namespace PrivoRo.DataAccessLayer.Notification
{
    /// <summary>The notifications MobileNotification stores, and the devices it pushes them to.</summary>
    public class NotificationDAL
    {
        public long AddNotification(long UserId, int NotificationType)
        {
            // RETURNING hands back the new NotificationId, stamped with DbHelper.Now().
            return DbHelper.Scalar<long>("INSERT INTO Notification (UserId, NotificationType, CreatedOn) VALUES (@p0, @p1, @p2) RETURNING NotificationId",
                UserId, NotificationType, DbHelper.Now());
        }

        public List<DeviceInfoViewModel> GetUserDeviceList(long UserId)
        {
            // Every device of the user is returned, whatever its DeviceType.
            return DbHelper.Query<DeviceInfoViewModel>("SELECT DeviceId, DeviceType FROM UserDevice WHERE UserId = @p0", UserId);
        }
    }
}
