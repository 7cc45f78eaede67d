/*
 * Builds tours and unloads for this class and for other test classes, and checks that
 * TourRequestService.Save stores a tour, its routes and its unloads as one unit. NewUnload and
 * NewTour fill the fields a save writes. SaveTour saves without company, depots or mail settings,
 * and Scalar and Count query the database over a fresh connection. One test saves under a culture
 * that uses a comma as the decimal mark; the other makes one unload fail and expects nothing of
 * the tour to remain.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LanviTia.Generic.Data.DataAccess.MySQL;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using MySql.Data.MySqlClient;
using Xunit;

namespace SolviNia.Tests
{
    public class TourRequestServiceTests
    {
        internal static Unload NewUnload(int? vesselID, DateTime start)
        {
            // Every time is an offset from start: loading begins at start, and unloading runs from
            // one hour to two hours after it.
            return new Unload
            {
                LoadNumber = 1, LoadStartDate = start, UnloadStartDate = start.AddHours(1), UnloadFinishDate = start.AddHours(2), TransshipVesselId = "401",
                QualfTransshipVesselId = "ZV", TransshipVesselRegNo = "SHIP 1", QualfTransShip = "ZS", UnloadTemp = 3.5m, UnloadLitres = 5000.25m,
                PartOrFullUnload = "F", ProductNo = "1", QualfProduct = "ZP", Delivery = start, VesselID = vesselID
            };
        }

        internal static TourRequest NewTour(string csv, int depotID, params Unload[] unloads)
        {
            // Every tour gets the single route below, so a saved tour has exactly one Routes row.
            return new TourRequest
            {
                CSVFilename = csv, HaulierNumber = "12", QualfHaulier = "ZH", OrganisationNumber = "3", QualfOrganisation = "ZO",
                BillingDate = new DateTime(2024, 3, 1), RegNumber = "AB-1", TankerIdNumber = "7001", DepotID = depotID,
                Routes = new List<Route> { new Route { LoadNumber = 1, LoadStartDate = new DateTime(2024, 3, 1, 5, 0, 0), TripNo = 2, QualfTrip = "ZT", RouteNumber = 9, QualfRoute = "ZR", ProductNo = "1", QualfProduct = "ZP" } },
                Unloads = unloads.ToList()
            };
        }

        internal static int SaveTour(string csv, int depotID, params Unload[] unloads)
        {
            // The company, import errors, depots, logo and file paths are all null, so the tour is
            // saved with no import folder or mail settings.
            return new TourRequestService(true).Save(NewTour(csv, depotID, unloads), null, null, null, csv, null, null, null, true);
        }

        internal static object Scalar(string sql)
        {
            using (var con = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
            {
                con.Open();
                // ExecuteScalar returns the first column of the first row, or null when there are
                // no rows.
                return new MySqlCommand(sql, con).ExecuteScalar();
            }
        }

        private static long Count(string table, int tourRequestID)
        {
            // MySQL returns COUNT(*) as a 64-bit integer, so the result is cast to long.
            return (long)Scalar("SELECT COUNT(*) FROM " + table + " WHERE TourRequestID = " + tourRequestID);
        }

        [Fact]
        public void MelvoDorSaveStoresTheRequestItsRoutesAndUnloads()
        {
            Store.Clear("Unloads", "Routes", "TourRequests");
            var service = new TourRequestService(true);
            var start = new DateTime(2024, 3, 1, 6, 0, 0);
            Unload second = NewUnload(null, start.AddHours(3));
            // The trailing backslash checks that the value is written unchanged.
            second.ProductNo = @"1\";
            TourRequest tour = NewTour(@"C:\Import\tour 1.csv", 4, NewUnload(null, start), second);
            // A culture that writes a comma for the decimal point.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            int id;
            try
            {
                id = service.Save(tour, null, null, null, tour.CSVFilename, null, null, null, true);
            }
            finally
            {
                // Restoring the culture in finally stops de-DE from leaking into later tests, even
                // when Save throws.
                CultureInfo.CurrentCulture = culture;
            }

            Assert.True(id > 0);
            Assert.Equal(id, tour.TourRequestID);
            Assert.True(service.Exists(@"C:\Import\tour 1.csv"));
            Assert.False(service.Exists(@"C:\Import\tour 2.csv"));
            Assert.Equal(1, Count("Routes", id));
            Assert.True(tour.Routes.Single().RouteID > 0);
            // The stored unloads must come back with the same IDs, in the same order as the tour's
            // list.
            Assert.Equal(tour.Unloads.Select(u => u.UnloadID), new UnloadService(true).GetTourRequestUnloads(id).Select(u => u.UnloadID));
            // Under de-DE, 3.5 and 5000.25 must still be stored with a decimal point, and
            // UnloadTemp reads back as 3.50.
            Assert.Equal(@"1\|3.50|5000.25", Scalar("SELECT CONCAT_WS('|', ProductNo, UnloadTemp, UnloadLitres) FROM Unloads WHERE UnloadID = " + second.UnloadID));
        }

        [Fact]
        public void AFailingUnloadRollsBackTheWholeRequest()
        {
            Store.Clear("Unloads", "Routes", "TourRequests");
            var service = new TourRequestService(true);
            var start = new DateTime(2024, 3, 1, 6, 0, 0);
            Unload tooBig = NewUnload(null, start);
            // Litres of 1e17 make the second unload fail to save, after the first unload is
            // already part of the same request.
            tooBig.UnloadLitres = 1e17m;
            TourRequest tour = NewTour("bad.csv", 4, NewUnload(null, start), tooBig);

            // The service mails the error; where the mail cannot go, the mailer's exception comes out.
            Record.Exception(() => service.Save(tour, null, null, null, "bad.csv", null, null, null, true));

            // ProcessStatus 1 marks the failed save, and no routes or unloads may remain under the
            // tour's ID.
            Assert.Equal(1, tour.ProcessStatus);
            Assert.False(service.Exists("bad.csv"));
            Assert.Equal(0, Count("Routes", tour.TourRequestID));
            Assert.Equal(0, Count("Unloads", tour.TourRequestID));
        }
    }
}
