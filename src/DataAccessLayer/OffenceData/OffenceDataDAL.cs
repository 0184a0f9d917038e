using PrivoRo.Models.Common;
using PrivoRo.Models.OffenceData;

namespace PrivoRo.DataAccessLayer.OffenceData
{
    /// <summary>Reports of content (kind in CMModules numbering, id and owner) by users other than its owner.</summary>
    public class OffenceDataDAL
    {
        public OffenceDataDAL()
        {
        }

        /// <summary>Stores the report; a user reports an item once, and never one of their own.</summary>
        public CommonServiceResponse<bool> ReportData(BlockDataViewModel _Request, long UserId, string IPAddress)
        {
            if (_Request.ModuleOwnerId == UserId)
            {
                return DbHelper.Refused<bool>("You can not report your own content.");
            }
            return DbHelper.Changed(DbHelper.Execute("INSERT OR IGNORE INTO ReportedData (UserId, ModuleType, ModuleId, ModuleOwnerId, IPAddress, CreatedOn) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", UserId, _Request.ModuleType, _Request.ModuleId, _Request.ModuleOwnerId, IPAddress, DbHelper.Now()),
                "You have already reported this content.");
        }
    }
}
