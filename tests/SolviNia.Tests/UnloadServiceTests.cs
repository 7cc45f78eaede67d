/*
 * Tests for UnloadService reading unloads and writing reloads, built on tours saved through
 * TourRequestServiceTests helpers. Arrange empties four tables, saves two vessels and two tours
 * whose unloads mix the first vessel, the other vessel and one unload that already has a receiving
 * customer. It then returns a fresh service. Each test calls Arrange first. The reload tests take
 * unloads from GetUnloads, fill them with Reload, and check which rows ReloadUpdate wrote or left.
 */
using System;
using System.Linq;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using Xunit;

namespace SolviNia.Tests
{
    public class UnloadServiceTests
    {
        /// <summary>
        /// A fixed start makes the expected load dates and the formatted Delivery text known in
        /// advance.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2024, 3, 1, 6, 0, 0);
        /// <summary>
        /// Id of the first vessel, set by Arrange and read by every test.
        /// </summary>
        private int vessel;

        private UnloadService Arrange()
        {
            Store.Clear("Vessels", "Unloads", "Routes", "TourRequests");
            vessel = new VesselService(true).Save(new Vessel { TransshipTankerId = 401, VesselName = "Lough's Pride", VesselCapacity = 30000 });
            int other = new VesselService(true).Save(new Vessel { TransshipTankerId = 402, VesselName = "Other" });
            // With a receiving customer set, this unload counts as already reloaded, so GetUnloads
            // leaves it out.
            Unload reloaded = TourRequestServiceTests.NewUnload(vessel, Start.AddHours(-9));
            reloaded.RecievingCustNo = 41;
            // The other vessel's unload sits in tour a but never appears in GetUnloads(vessel).
            TourRequestServiceTests.SaveTour("a.csv", 1, TourRequestServiceTests.NewUnload(vessel, Start.AddHours(5)), reloaded, TourRequestServiceTests.NewUnload(other, Start));
            TourRequestServiceTests.SaveTour("b.csv", 1, TourRequestServiceTests.NewUnload(vessel, Start), TourRequestServiceTests.NewUnload(vessel, Start.AddHours(8)));
            return new UnloadService(true);
        }

        /// <summary>
        /// Fills the fields ReloadUpdate writes; selected decides whether that unload is written at
        /// all.
        /// </summary>
        private static void Reload(Unload u, bool selected, decimal litres)
        {
            u.SelectVolume = selected;
            u.RecievingCustNo = 41;
            u.Delivery = Start.AddDays(1);
            u.AcceptedLitres = litres;
            u.HaulierID = 5;
            u.CustomerID = 6;
        }

        [Fact]
        public void UnloadsOfAVesselAreThoseStillToReloadInLoadOrderWithTheirTourAndVessel()
        {
            var service = Arrange();

            var unloads = service.GetUnloads(vessel);

            // Load order runs across tours: b at Start, a at +5 h, b at +8 h; the reloaded unload
            // at -9 h is excluded.
            Assert.Equal(new[] { Start, Start.AddHours(5), Start.AddHours(8) }, unloads.Select(u => u.LoadStartDate));
            Assert.Equal(new[] { "b.csv", "a.csv", "b.csv" }, unloads.Select(u => u.TourRequest.CSVFilename));
            Assert.All(unloads, u => Assert.Equal("Lough's Pride", u.Vessel.VesselName));
            Assert.All(unloads, u => Assert.Equal(5000.25m, u.UnloadLitres));
        }

        [Fact]
        public void UnloadsOfATourRequestComeInUnloadOrder()
        {
            var service = Arrange();
            // The unloads are passed with the later load first.
            var tour = TourRequestServiceTests.NewTour("c.csv", 1, TourRequestServiceTests.NewUnload(vessel, Start.AddHours(4)), TourRequestServiceTests.NewUnload(vessel, Start));
            int id = new TourRequestService(true).Save(tour, null, null, null, "c.csv", null, null, null, true);

            var unloads = service.GetTourRequestUnloads(id);

            // Results come back in reverse of the list passed in, so they follow unload order
            // rather than save order.
            Assert.Equal(tour.Unloads.Select(u => u.UnloadID).Reverse(), unloads.Select(u => u.UnloadID));
            Assert.All(unloads, u => Assert.Equal(id, u.TourRequestID));
            Assert.Equal(Start.AddHours(1), unloads[0].UnloadStartDate);
        }

        [Fact]
        public void ReloadUpdateWritesOnlyTheSelectedUnloads()
        {
            var service = Arrange();
            var unloads = service.GetUnloads(vessel);
            Reload(unloads[0], true, 4990m);
            Reload(unloads[1], false, 4000m);
            Reload(unloads[2], true, 5000.25m);

            // Only unloads 0 and 2 are selected for writing.
            Assert.True(service.ReloadUpdate(unloads));

            // Written unloads drop out of GetUnloads, leaving the unselected one, whose stored
            // RecievingCustNo is still 0.
            Unload left = Assert.Single(service.GetUnloads(vessel));
            Assert.Equal(unloads[1].UnloadID, left.UnloadID);
            Assert.Equal(0, left.RecievingCustNo);
            // Joined with '|': receiving customer 41, delivery Start plus one day, litres to two
            // decimals, haulier 5, customer 6.
            Assert.Equal("41|2024-03-02 06:00:00|4990.00|5|6", TourRequestServiceTests.Scalar(
                "SELECT CONCAT_WS('|', RecievingCustNo, Delivery, AcceptedLitres, HaulierID, CustomerID) FROM Unloads WHERE UnloadID = " + unloads[0].UnloadID));
        }

        [Fact]
        public void AFailingReloadUpdateRollsBackTheUnloadsAlreadyWritten()
        {
            var service = Arrange();
            var unloads = service.GetUnloads(vessel);
            Reload(unloads[0], true, 4990m);
            // Both are selected, and the 1e17 litres are expected to make the second write fail.
            Reload(unloads[1], true, 1e17m);

            // Record.Exception catches the failure so the test can go on to inspect the store.
            Record.Exception(() => service.ReloadUpdate(unloads));

            // All three unloads still wait, so the first unload's write was undone.
            Assert.Equal(3, service.GetUnloads(vessel).Count);
        }
    }
}
