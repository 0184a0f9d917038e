/*
 * Tests reporting content through OffenceDataBL. A report is accepted once per user and item,
 * refused when the reporter owns the content, and needs a request, an item id and an owner id.
 */
using PrivoRo.BusinessLayer.OffenceData;
using PrivoRo.Models.Common;
using PrivoRo.Models.OffenceData;
using Xunit;

namespace PrivoRo.Tests
{
    public class OffenceDataBLTests
    {
        private readonly OffenceDataBL _OffenceDataBL = new OffenceDataBL();

        [Fact]
        public void ContentOfAnotherUserIsReportedOnce()
        {
            long _OwnerId = TestData.NewUserId();
            long _UserId = TestData.NewUserId();
            // ModuleId is derived from the fresh owner id, so each run reports a different item.
            BlockDataViewModel _Request = new BlockDataViewModel() { ModuleType = (int)CMModules.Discuss, ModuleId = _OwnerId * 10, ModuleOwnerId = _OwnerId };

            Assert.Equal(1, _OffenceDataBL.ReportData(_Request, _UserId, "ip").Result);
            // Reporting the same item again is refused.
            Assert.Equal("You have already reported this content.", _OffenceDataBL.ReportData(_Request, _UserId, "ip").Error_value.ErrorText);
            // The same ModuleId under another module type counts as a separate item, so this
            // report is accepted.
            Assert.Equal(1, _OffenceDataBL.ReportData(new BlockDataViewModel() { ModuleType = (int)CMModules.Read, ModuleId = _OwnerId * 10, ModuleOwnerId = _OwnerId }, _UserId, "ip").Result);
            Assert.Equal("You can not report your own content.", _OffenceDataBL.ReportData(_Request, _OwnerId, "ip").Error_value.ErrorText);
        }

        [Fact]
        public void ReportNeedsTheItemAndItsOwner()
        {
            long _UserId = TestData.NewUserId();

            Assert.Equal("Request parameter can not be blank.", _OffenceDataBL.ReportData(null, _UserId, "ip").Error_value.ErrorText);
            // ModuleType 5 with one of the two ids left at 0 shows which required field is
            // reported missing.
            Assert.Equal("Id can not be blank.", _OffenceDataBL.ReportData(new BlockDataViewModel() { ModuleType = 5, ModuleOwnerId = 1 }, _UserId, "ip").Error_value.ErrorText);
            Assert.Equal("Owner id can not be blank.", _OffenceDataBL.ReportData(new BlockDataViewModel() { ModuleType = 5, ModuleId = 1 }, _UserId, "ip").Error_value.ErrorText);
        }
    }
}
