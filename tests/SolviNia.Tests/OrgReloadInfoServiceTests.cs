/*
 * Checks that OrgReloadInfoService.Insert returns the new key, writes it into the object, and
 * stores the three fields it was given.
 */
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using Xunit;

namespace SolviNia.Tests
{
    public class OrgReloadInfoServiceTests
    {
        [Fact]
        public void InsertReturnsTheNewId()
        {
            Store.Clear("OrgReloadInfos");
            var service = new OrgReloadInfoService();

            var info = new OrgReloadInfo { ReloadVehicleRegNumber = "AB-1", ReloadVehicleIdNumber = "7001", ReloadId = 3 };
            int id = service.Insert(info);

            Assert.True(id > 0);
            Assert.Equal(id, info.OrgReloadInfoID);
            // CONCAT_WS joins the three stored columns with a bar, so one query checks all of
            // them.
            Assert.Equal("AB-1|7001|3", TourRequestServiceTests.Scalar("SELECT CONCAT_WS('|', ReloadVehicleRegNumber, ReloadVehicleIdNumber, ReloadId) FROM OrgReloadInfos WHERE OrgReloadInfoID = " + id));
        }
    }
}
