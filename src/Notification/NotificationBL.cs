/*
 * Declares NotificationBL, a class whose only member is a public parameterless constructor with an
 * empty body; it holds no fields or state and offers no operations, so creating one has no effect.
 */
using PrivoRo.DataAccessLayer;
using PrivoRo.DataAccessLayer.Account;
using PrivoRo.BusinessLayer;
using PrivoRo.Models.Common;
using PrivoRo.Models;
using PrivoRo.Models.Account.Login;
using PrivoRo.Models.Notifications;
using NLog;
using PrivoRo.DataAccessLayer.Admin;
using PrivoRo.DataAccessLayer.Notification;
using PrivoRo.Models.Forum.Forum;
using PrivoRo.Utilities;
using PrivoRo.Models.Discuss;
using PrivoRo.DataAccessLayer.Discuss;

namespace PrivoRo.BusinessLayer.Notification
{
    public class NotificationBL
    {
        #region public method
        public NotificationBL()
        {

        }

        #endregion
    }
}
