/*
 * Identifies a client device by its id and platform.
 */
using PrivoRo.Models.Common;

namespace PrivoRo.Models.DeviceInfo
{
    public class DeviceInfoViewModel
    {
        public string DeviceId { get; set; }
        public DeviceType DeviceType { get; set; }
    }
}
