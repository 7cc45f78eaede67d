/*
 * Uses the same pattern for HaulierService: an active and a deleted haulier are saved,
 * GetHauliers(false) returns only the active one and GetHauliers(true) both. A rename saved after
 * BeginEdit keeps the haulier's ID.
 */
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using Xunit;

namespace SolviNia.Tests
{
    public class HaulierServiceTests
    {
        [Fact]
        public void SaveStoresNewAndChangedHauliersAndActiveListLeavesOutDeleted()
        {
            Store.Clear("Hauliers");
            var service = new HaulierService(true);

            // The apostrophe and backslash in the name must survive the round trip.
            int id = service.Save(new Haulier { HaulierName = @"D'Arcy \ Sons" });
            service.Save(new Haulier { HaulierName = "Gone", HaulierIsDeleted = true });

            Assert.True(id > 0);
            Haulier stored = Assert.Single(service.GetHauliers(false));
            Assert.Equal(id, stored.HaulierID);
            Assert.Equal(@"D'Arcy \ Sons", stored.HaulierName);
            Assert.Equal(2, service.GetHauliers(true).Count);

            stored.BeginEdit();
            stored.HaulierName = "D'Arcy Ltd";
            Assert.Equal(id, service.Save(stored));
            Assert.Equal("D'Arcy Ltd", Assert.Single(service.GetHauliers(false)).HaulierName);
        }
    }
}
