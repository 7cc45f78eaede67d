/*
 * Tests for VesselService that follow the truck tests, with TransshipTankerId as the numbered
 * field and VesselName as the other duplicate key. A further test covers GetReloadVessels. Each
 * test empties the tables it uses. The reload test builds tours through TourRequestServiceTests
 * helpers so that just one vessel has unloads without a receiving customer.
 */
using System;
using System.Linq;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using Xunit;

namespace SolviNia.Tests
{
    public class VesselServiceTests
    {
        [Fact]
        public void AddingAVesselTakesTheNextIdChecksItAndSavesItTwice()
        {
            Store.Clear("Vessels");
            var service = new VesselService(true);
            // An empty table yields 0 here, not a first id.
            Assert.Equal(0, service.GetNextTransshipTankerId());

            // The apostrophe and trailing backslash check that the name reads back unchanged.
            var vessel = new Vessel { TransshipTankerId = 401, VesselName = @"Lough's Pride\", VesselCapacity = 30000 };
            Assert.False(service.CheckForDuplicates(vessel));
            int id = service.Save(vessel);

            Assert.True(id > 0);
            // Highest stored plus one: 401 gives 402.
            Assert.Equal(402, service.GetNextTransshipTankerId());
            Vessel stored = Assert.Single(service.GetVessels(false));
            Assert.Equal(id, stored.VesselID);
            Assert.Equal(@"Lough's Pride\", stored.VesselName);
            Assert.Equal(30000, stored.VesselCapacity);

            vessel.BeginEdit();
            vessel.IsDeleted = true;
            // Saving the same object again returns the same id and updates the row.
            Assert.Equal(id, service.Save(vessel));

            Assert.Empty(service.GetVessels(false));
            Assert.Equal(@"Lough's Pride\", Assert.Single(service.GetVessels(true)).VesselName);
        }

        [Fact]
        public void NumberingAndDuplicatesCountDeletedVesselsButNotTheVesselItself()
        {
            Store.Clear("Vessels");
            var service = new VesselService(true);
            var old = new Vessel { TransshipTankerId = 405, VesselName = "Old", IsDeleted = true };
            service.Save(old);
            service.Save(new Vessel { TransshipTankerId = 402, VesselName = "New" });

            // Deleted 405 and live 402 give 406, so deleted vessels count.
            Assert.Equal(406, service.GetNextTransshipTankerId());
            // A match on name or on id counts as a duplicate, even against a deleted vessel.
            Assert.True(service.CheckForDuplicates(new Vessel { TransshipTankerId = 409, VesselName = "Old" }));
            Assert.True(service.CheckForDuplicates(new Vessel { TransshipTankerId = 405, VesselName = "Other" }));
            Assert.False(service.CheckForDuplicates(new Vessel { TransshipTankerId = 409, VesselName = "Other" }));
            // The saved vessel is not reported as its own duplicate.
            Assert.False(service.CheckForDuplicates(old));
        }

        [Fact]
        public void ReloadVesselsAreThoseWithUnloadsNotYetReloaded()
        {
            Store.Clear("Vessels", "Unloads", "Routes", "TourRequests");
            var service = new VesselService(true);
            int waiting = service.Save(new Vessel { TransshipTankerId = 401, VesselName = "Waiting" });
            int done = service.Save(new Vessel { TransshipTankerId = 402, VesselName = "Done" });
            // Idle has no unloads, so it must not be returned.
            service.Save(new Vessel { TransshipTankerId = 403, VesselName = "Idle" });
            var start = new DateTime(2024, 3, 1, 6, 0, 0);
            Unload reloaded = TourRequestServiceTests.NewUnload(done, start);
            // Done's only unload has a receiving customer, so Done is left out.
            reloaded.RecievingCustNo = 12;
            TourRequestServiceTests.SaveTour("r.csv", 1, TourRequestServiceTests.NewUnload(waiting, start),
                TourRequestServiceTests.NewUnload(waiting, start.AddHours(3)), reloaded);

            // Waiting comes back once although it has two unloads.
            Vessel vessel = Assert.Single(service.GetReloadVessels());
            Assert.Equal(waiting, vessel.VesselID);
            Assert.Equal("Waiting", vessel.VesselName);
        }
    }
}
