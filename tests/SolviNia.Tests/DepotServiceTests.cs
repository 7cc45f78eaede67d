/*
 * Covers DepotService on the Depots table: the next number, the duplicate check, soft deletion,
 * and GetReloadDepots, which relates depots to the tours saved for them. The tours in the last
 * test are saved through TourRequestServiceTests' helpers.
 */
using System;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using Xunit;

namespace SolviNia.Tests
{
    public class DepotServiceTests
    {
        [Fact]
        public void AddingADepotTakesTheNextNumberChecksItAndSavesIt()
        {
            Store.Clear("Depots");
            var service = new DepotService(true);
            // Unlike the customer numbers, an empty depot table gives 1 as the next number.
            Assert.Equal(1, service.GetNextNumber());

            // The backslash and apostrophe in the name check that it is stored and read back
            // unchanged.
            var depot = new Depot { Number = 1, Name = @"Ballyhaise \ O'Hara", Email = "depot@dairy.test" };
            Assert.False(service.CheckForDuplicates(depot));
            int id = service.Save(depot);

            Assert.True(id > 0);
            Assert.Equal(2, service.GetNextNumber());
            Depot stored = Assert.Single(service.GetDepots(false));
            Assert.Equal(id, stored.DepotID);
            Assert.Equal(@"Ballyhaise \ O'Hara", stored.Name);
            Assert.Equal("depot@dairy.test", stored.Email);

            stored.BeginEdit();
            stored.IsDeleted = true;
            Assert.Equal(id, service.Save(stored));
            Assert.Empty(service.GetDepots(false));
            Assert.Single(service.GetDepots(true));
        }

        [Fact]
        public void NumberingAndDuplicatesCountDeletedDepotsButNotTheDepotItself()
        {
            Store.Clear("Depots");
            var service = new DepotService(true);
            var old = new Depot { Number = 7, Name = "Old", Email = "", IsDeleted = true };
            service.Save(old);
            service.Save(new Depot { Number = 3, Name = "New", Email = "" });

            // Numbers 7 (deleted) and 3 are stored, so the next number is 7 + 1 = 8.
            Assert.Equal(8, service.GetNextNumber());
            // Number 7 clashes even though its depot is deleted. Number 8 does not, whatever the
            // name, and old is not a duplicate of itself.
            Assert.True(service.CheckForDuplicates(new Depot { Number = 7, Name = "Other" }));
            Assert.False(service.CheckForDuplicates(new Depot { Number = 8, Name = "Old" }));
            Assert.False(service.CheckForDuplicates(old));
        }

        [Fact]
        public void ReloadDepotsAreThoseWhoseToursHaveUnloadsNotYetReloaded()
        {
            // Unloads and Routes are emptied along with TourRequests because the tours saved below
            // add rows to all three tables.
            Store.Clear("Depots", "Unloads", "Routes", "TourRequests");
            var service = new DepotService(true);
            int waiting = service.Save(new Depot { Number = 1, Name = "Waiting", Email = "" });
            int done = service.Save(new Depot { Number = 2, Name = "Done", Email = "" });
            service.Save(new Depot { Number = 3, Name = "Idle", Email = "" });
            var start = new DateTime(2024, 3, 1, 6, 0, 0);
            Unload reloaded = TourRequestServiceTests.NewUnload(null, start);
            // Setting RecievingCustNo marks this unload as reloaded, so depot Done has nothing
            // left waiting.
            reloaded.RecievingCustNo = 12;
            TourRequestServiceTests.SaveTour("a.csv", waiting, TourRequestServiceTests.NewUnload(null, start), TourRequestServiceTests.NewUnload(null, start));
            TourRequestServiceTests.SaveTour("b.csv", done, reloaded);

            // Waiting has two unreloaded unloads but is listed only once. Done has only a reloaded
            // unload and Idle has no tour, so exactly one depot comes back.
            Depot depot = Assert.Single(service.GetReloadDepots());
            Assert.Equal(waiting, depot.DepotID);
            Assert.Equal("Waiting", depot.Name);
        }
    }
}
