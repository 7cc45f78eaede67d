/*
 * Sends real mail through the SMTP server described in the class summary and reads each message
 * back with MimeKit from the folder that server writes to. The constructor empties that folder, so
 * each test finds only its own message. Company builds the sender settings with a chosen password,
 * so a login can be made to fail. Logo writes a small file that the report embeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LanviTia.Generic.Business.Model;
using LanviTia.Generic.Business.Services;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.ReportServices;
using MimeKit;
using Xunit;
using WsError = LanviTia.SolviNia.Business.WebServices.HaulierData.Error;

namespace SolviNia.Tests
{
    /// <summary>
    /// Mails through the local SMTP server .ci/run starts (stubs/smtp/server.py): localhost:2525,
    /// login reports@haulage.test / "smtp secret" after STARTTLS (2526 offers none), each message kept in
    /// the folder below.
    /// </summary>
    public class EmailServiceTests
    {
        /// <summary>
        /// TourRequestImportTests reads and empties this folder in the same way.
        /// </summary>
        internal const string Inbox = "/tmp/solvinia-smtp";

        public EmailServiceTests()
        {
            foreach (string file in Directory.GetFiles(Inbox))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The password is encrypted with PasswordHelper before it goes in; passing a wrong one
        /// makes the SMTP login fail.
        /// </summary>
        private static Company Company(string password)
        {
            return new Company
            {
                Name = "O'Brien Haulage", Email = "office@haulage.test", IncludeWorkEmail = true, WorkEmail = "work@haulage.test",
                SMTPAddress = "localhost", SMTPPort = 2525, SMTPSsl = false, SMTPUsername = "reports@haulage.test",
                SMTPPassword = new PasswordHelper(password).EncryptedPassword, EmailDisclaimer = "Disclaimer"
            };
        }

        internal static string Logo()
        {
            string path = Path.Combine(Path.GetTempPath(), "solvinia-logo.png");
            // The mail attaches this file and links to it by content ID; the test checks only the
            // file name.
            File.WriteAllBytes(path, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            return path;
        }

        [Fact]
        public void SendReportMailsTheDepotItsReport()
        {
            var depots = new List<Depot>
            {
                new Depot { Name = "Cork", Number = 3, Email = "cork@depot.test" },
                new Depot { Name = "Kilkenny", Number = 7, Email = "kilkenny@depot.test" }
            };
            var serviceErrors = new List<WsError> { new WsError { ErrorNumber = 101, ErrorDescription = "Recieving tank full", ErrorType = ErrorTypes.Error } };
            var importErrors = new List<Error>
            {
                new Error { ErrorNumber = 5, ErrorDescription = "Bad date", ErrorType = ErrorTypes.Warning },
                new Error { ErrorNumber = 6, ErrorDescription = "No truck", ErrorType = ErrorTypes.Error }
            };

            // Depot number 7 picks Kilkenny from the list, so its address becomes the only
            // recipient; an empty result means the send went through.
            string result = new EmailService().SendReport(Company("smtp secret"), depots, "tour42", 7, serviceErrors, importErrors, Logo());

            Assert.Equal(string.Empty, result);
            MimeMessage mail = MimeMessage.Load(Directory.GetFiles(Inbox).Single());
            Assert.Equal("kilkenny@depot.test", mail.To.Mailboxes.Single().Address);
            // With IncludeWorkEmail true, the work address follows the office address in Cc.
            Assert.Equal(new[] { "office@haulage.test", "work@haulage.test" }, mail.Cc.Mailboxes.Select(m => m.Address));
            Assert.Equal("SolviNia™ - Transmission Report - Kilkenny Depot - Automated Email", mail.Subject);
            MimePart logo = mail.BodyParts.OfType<MimePart>().Single(p => p.FileName == "solvinia-logo.png");
            Assert.Contains("src=\"cid:" + logo.ContentId + "\"", mail.HtmlBody);
            Assert.Contains("tour42.csv", mail.HtmlBody);
            // There is one row per error: one service error plus two import errors gives 3 rows,
            // and the total cell must show the same 3.
            Assert.Equal(3, Regex.Matches(mail.HtmlBody, "<tr valign=\"top\">").Count);
            // The service error is spelled Recieving, but the mail must show Receiving.
            Assert.Contains("Receiving tank full", mail.HtmlBody);
            Assert.Equal("3", Regex.Match(mail.HtmlBody, "Total Errors</div></th>\\s*<th ><div[^>]*>(\\d+)<").Groups[1].Value);
        }

        [Fact]
        public void SendErrorHelperMailsTheUnknownDepotReport()
        {
            // With null depots, the report has no recipient, a blank depot number in the subject,
            // and only the two company copies.
            SendErrorHelper.Send(Company("smtp secret"), null, "Could not read", "tour43", Logo(), "/import/tour43.csv");

            MimeMessage mail = MimeMessage.Load(Directory.GetFiles(Inbox).Single());
            Assert.Equal("SolviNia™ - Transmission Report - Depot number  unknown - Automated Email", mail.Subject);
            Assert.Empty(mail.To);
            Assert.Equal(2, mail.Cc.Count);
            Assert.Contains(">-20<", mail.HtmlBody);
            Assert.Contains("Could not read '/import/tour43.csv'.", mail.HtmlBody);

            // With an exception the error mail follows. No server takes it here, but the text it was
            // given is not carried into the next one.
            Store.Clear();
            // The Store.Clear() call above deletes no table but runs Store's static constructor if
            // it has not run yet. Record.Exception keeps the failed send from ending the test.
            Record.Exception(() => SendErrorHelper.Send(Company("smtp secret"), new Exception("first"), "Could not read", "tour43", Logo(), "/import/tour43.csv"));
            Assert.Null(ErrorEmail.errorMessage);
        }

        [Fact]
        public void SendReportThrowsOnAWrongSmtpPasswordOrAServerWithoutStartTls()
        {
            // A rejected login, and a server on port 2526 that offers no STARTTLS, must both come
            // out as NotImplementedException.
            Assert.Throws<NotImplementedException>(() => new EmailService().SendReport(Company("wrong"), null, "tour44", 0, null, null, Logo()));
            Company plain = Company("smtp secret");
            plain.SMTPPort = 2526;
            Assert.Throws<NotImplementedException>(() => new EmailService().SendReport(plain, null, "tour45", 0, null, null, Logo()));
            // Neither failed attempt may leave a message behind.
            Assert.Empty(Directory.GetFiles(Inbox));
        }
    }
}
