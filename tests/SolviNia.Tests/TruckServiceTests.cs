/*
 * Tests for TruckService, each starting from an emptied Trucks table so numbering and listing
 * start clean. One test follows a new truck through numbering, the duplicate check, a first save,
 * and a second save of the same object that soft-deletes it. The other checks that numbering and
 * duplicate lookups count soft-deleted trucks but do not flag the truck being checked.
 */
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using Xunit;

namespace SolviNia.Tests
{
    public class TruckServiceTests
    {
        [Fact]
        public void AddingATruckTakesTheNextIdChecksItAndSavesItTwice()
        {
            Store.Clear("Trucks");
            var service = new TruckService(true);
            // An empty table yields 0 here, not a first tanker number.
            Assert.Equal(0, service.GetNextTankerIdNumber());

            // The apostrophe and trailing backslash check that the registration reads back
            // unchanged.
            var truck = new Truck { TankerIdNumber = 7001, RegNumber = @"O'NEILL 1\" };
            Assert.False(service.CheckForDuplicates(truck));
            int id = service.Save(truck);

            Assert.True(id > 0);
            // The next number is the highest stored plus one: 7001 gives 7002.
            Assert.Equal(7002, service.GetNextTankerIdNumber());
            Truck stored = Assert.Single(service.GetTrucks(false));
            Assert.Equal(id, stored.TruckID);
            Assert.Equal(7001, stored.TankerIdNumber);
            Assert.Equal(@"O'NEILL 1\", stored.RegNumber);

            // The page keeps the saved object and saves it again on the next edit.
            truck.BeginEdit();
            truck.IsDeleted = true;
            // Saving the same object again returns the same id, so the second save updates the row
            // rather than adding one.
            Assert.Equal(id, service.Save(truck));

            // The soft-deleted truck drops out of GetTrucks(false) but is still listed by
            // GetTrucks(true).
            Assert.Empty(service.GetTrucks(false));
            Assert.Equal(@"O'NEILL 1\", Assert.Single(service.GetTrucks(true)).RegNumber);
            Assert.Equal(@"O'NEILL 1\", truck.RegNumber);
        }

        [Fact]
        public void NumberingAndDuplicatesCountDeletedTrucksButNotTheTruckItself()
        {
            Store.Clear("Trucks");
            var service = new TruckService(true);
            var old = new Truck { TankerIdNumber = 7005, RegNumber = "AB-1", IsDeleted = true };
            service.Save(old);
            service.Save(new Truck { TankerIdNumber = 7002, RegNumber = "CD-2" });

            // Deleted 7005 and live 7002 give 7006, so deleted trucks count towards the highest
            // number.
            Assert.Equal(7006, service.GetNextTankerIdNumber());
            // A match on either registration or tanker number counts as a duplicate, even against
            // a deleted truck.
            Assert.True(service.CheckForDuplicates(new Truck { TankerIdNumber = 7009, RegNumber = "AB-1" }));
            Assert.True(service.CheckForDuplicates(new Truck { TankerIdNumber = 7005, RegNumber = "EF-3" }));
            Assert.False(service.CheckForDuplicates(new Truck { TankerIdNumber = 7009, RegNumber = "EF-3" }));
            // The saved truck is not reported as its own duplicate.
            Assert.False(service.CheckForDuplicates(old));
        }
    }
}
