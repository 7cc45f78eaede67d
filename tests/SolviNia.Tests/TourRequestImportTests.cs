/*
 * Runs the whole import of one tour file. The Import helper writes a file for the tour and passes
 * it to TourRequestService.Save along with the company's web-service and mail settings. An
 * accepted tour stays in the database and its file moves into Success. A rejected tour is rolled
 * back, reported by mail to the depot, and its file moves into Failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using LanviTia.Generic.Business.Model;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using LanviTia.SolviNia.Business.WebServices;
using MimeKit;
using Xunit;

namespace SolviNia.Tests
{
    /// <summary>
    /// The import of one tour: TourRequestService.Save sends it to the haulier web-service stand-in
    /// (stubs/HaulierService, started by .ci/run as user "web", password "web secret", knowing
    /// tanker 7001 = AB-1) and mails a rejected tour's report through the local SMTP server.
    /// </summary>
    public class TourRequestImportTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own import folder.
        /// </summary>
        private readonly string import = Path.Combine(Path.GetTempPath(), "solvinia-import-" + Guid.NewGuid().ToString("N"));
        private readonly Company company = new Company
        {
            Name = "O'Brien Haulage", Email = "office@haulage.test", SMTPAddress = "localhost", SMTPPort = 2525, SMTPSsl = false,
            SMTPUsername = "reports@haulage.test", SMTPPassword = new PasswordHelper("smtp secret").EncryptedPassword, EmailDisclaimer = "",
            WebAddress = "http://127.0.0.1:8080/HaulierData", WebUsername = "web", WebPassword = new PasswordHelper("web secret").EncryptedPassword
        };
        /// <summary>
        /// The report for a rejected tour goes to this depot's address.
        /// </summary>
        private readonly List<Depot> depots = new List<Depot> { new Depot { Name = "Cork", Number = 12, Email = "cork@depot.test" } };

        public TourRequestImportTests()
        {
            Store.Clear("Unloads", "Routes", "TourRequests");
            // Save files each processed tour into one of these two subfolders.
            Directory.CreateDirectory(Path.Combine(import, "Success"));
            Directory.CreateDirectory(Path.Combine(import, "Failed"));
            foreach (string file in Directory.GetFiles(EmailServiceTests.Inbox))
            {
                File.Delete(file);
            }
        }

        private int Import(TourRequest tour, List<Error> importErrors)
        {
            // The file is named from CSVFilename, the same name passed to Save; the tests check
            // only where the file ends up.
            string file = Path.Combine(import, tour.CSVFilename + ".csv");
            File.WriteAllText(file, "tour");
            return new TourRequestService(true).Save(tour, company, importErrors, depots, tour.CSVFilename, EmailServiceTests.Logo(), file, import, false);
        }

        [Fact]
        public void AnAcceptedTourIsCommittedAndFiledUnderSuccess()
        {
            DateTime start = new DateTime(2024, 3, 1, 6, 0, 0);
            TourRequest tour = TourRequestServiceTests.NewTour("tour-ok", 4, TourRequestServiceTests.NewUnload(null, start));

            int id = Import(tour, null);

            Assert.True(id > 0);
            Assert.True(new TourRequestService(true).Exists("tour-ok"));
            // ProcessStatus 0 marks the accepted tour; the rejected tour below gets 1.
            Assert.Equal(0, tour.ProcessStatus);
            // The accepted file is moved and given the .solvinia extension, and no mail is sent.
            Assert.True(File.Exists(Path.Combine(import, "Success", "tour-ok.solvinia")));
            Assert.False(File.Exists(Path.Combine(import, "tour-ok.csv")));
            Assert.Empty(Directory.GetFiles(EmailServiceTests.Inbox));
        }

        [Fact]
        public void ARejectedTourIsRolledBackReportedAndFiledUnderFailed()
        {
            DateTime start = new DateTime(2024, 3, 1, 6, 0, 0);
            Unload empty = TourRequestServiceTests.NewUnload(null, start);
            empty.UnloadLitres = 0;
            TourRequest tour = TourRequestServiceTests.NewTour("tour-bad", 4, empty);
            // Tanker 7002 is not the tanker the service knows, and the zero litres add a second
            // error.
            tour.TankerIdNumber = "7002";
            var importErrors = new List<Error> { new Error { ErrorNumber = 5, ErrorDescription = "Bad date", ErrorType = ErrorTypes.Warning } };

            int id = Import(tour, importErrors);

            Assert.False(new TourRequestService(true).Exists("tour-bad"));
            Assert.Equal(0L, TourRequestServiceTests.Scalar("SELECT COUNT(*) FROM TourRequests"));
            // Nothing was stored, so a new import of the tour inserts it again.
            Assert.Equal(0, id);
            Assert.Equal(0, tour.TourRequestID);
            Assert.Equal(0, tour.Unloads.Single().UnloadID);
            Assert.Equal(1, tour.ProcessStatus);
            // The service's errors (unknown tanker, unload without litres) come first, then the import's.
            Assert.Equal(new[] { 1, 3, 5 }, tour.Errors.Select(e => e.ErrorNumber));
            // The rejected file keeps its .csv name when it moves into Failed.
            Assert.True(File.Exists(Path.Combine(import, "Failed", "tour-bad.csv")));
            Assert.False(File.Exists(Path.Combine(import, "tour-bad.csv")));
            MimeMessage mail = MimeMessage.Load(Directory.GetFiles(EmailServiceTests.Inbox).Single());
            Assert.Equal("cork@depot.test", mail.To.Mailboxes.Single().Address);
            Assert.Contains("tour-bad.csv", mail.HtmlBody);

            // A service that cannot be reached: the send's own error comes out.
            company.WebAddress = "http://127.0.0.1:1/HaulierData";
            string failed = Path.Combine(import, "Failed", "tour-bad.csv");
            // Update is called directly with the file already in Failed; the unreachable address
            // must come out as WCF's EndpointNotFoundException.
            Assert.IsType<EndpointNotFoundException>(Record.Exception(() => ProcessWebRequest.Update(company, tour, null, depots, "tour-bad", EmailServiceTests.Logo(), failed, import)));
        }
    }
}
