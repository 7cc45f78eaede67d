/*
 * Renders an HTML transmission report of processing errors and sends it through a company's own
 * SMTP server with MailKit. SendReport picks recipients from the company and from the depot
 * matching depotNumber, has CreateReport render the body, embeds the logo file as an inline image,
 * then connects, authenticates and sends. CreateReport joins HTML fragments whose tags only
 * balance in its fixed order: headerTemplate opens the document, thead opens the error table and
 * its tbody, one row per error follows, tfooter closes the table and footerTemplate closes the
 * document. Failures are rethrown as NotImplementedException wrapping the original.
 */
using MailKit.Net.Smtp;
using MimeKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using LanviTia.Generic.Business.Model;
using LanviTia.SolviNia.Business.Model;

namespace LanviTia.SolviNia.Business.ReportServices
{
    public class EmailService
    {

        /// <summary>
        /// Returns string.Empty after a successful send: msg is only written in the catch block,
        /// which always throws. depots, errors and importErrors may each be null.
        /// </summary>
        public string SendReport(Company company, List<Depot> depots, string csvFileName, int depotNumber, List<Business.WebServices.HaulierData.Error> errors, List<Error> importErrors, string logoEmail)
        {
            string msg = string.Empty;

            // Lets make an email
            var message = new MimeMessage();

            try
            {
                // The SMTP login name also serves as the sender address, and the company's own
                // mailbox is copied on every report.
                message.From.Add(new MailboxAddress(company.Name, company.SMTPUsername)); 
                message.Cc.Add(new MailboxAddress(company.Name, company.Email));
                if (company.IncludeWorkEmail)
                {
                    message.Cc.Add(new MailboxAddress(company.Name, company.WorkEmail));
                }

                // With depots null or no depot of that number, the message has no To address and
                // goes only to the Cc recipients; with duplicate depot numbers the first match
                // wins.
                Depot depot = null;
                if (depots != null)
                {
                    depot = depots.Where(d => d.Number == depotNumber).FirstOrDefault();
                }
                if (depot != null)
                {
                    message.To.Add(new MailboxAddress(depot.Name, depot.Email));
                    message.Subject = "SolviNia™ - Transmission Report - " + depot.Name + " Depot - Automated Email";
                }
                else
                {
                    // Depot 7 gives "Depot number 7 unknown"; depot 0 leaves the number out,
                    // leaving a double space before "unknown".
                    message.Subject = "SolviNia™ - Transmission Report - Depot number " + (depotNumber != 0 ? depotNumber.ToString() : string.Empty) + " unknown - Automated Email";
                }

                var builder = new BodyBuilder();
                builder.TextBody = "Transmission Report";

                // ".csv" is appended here, so even a null csvFileName becomes ".csv" and the
                // file-name row in headerTemplate is never left out.
                string body = CreateReport(company, csvFileName + ".csv", errors, importErrors);

                // Create the HTML version of our message
                var image = builder.LinkedResources.Add(logoEmail);
                // logoEmail is a file path whose content becomes a linked resource. Its new
                // Content-Id replaces every "image1" in the body, turning the header's cid:image1
                // into a reference to the attached logo; the same text inside an error description
                // or company field is replaced too.
                image.ContentId = MimeKit.Utils.MimeUtils.GenerateMessageId();
                body = body.Replace("image1", image.ContentId);
                builder.HtmlBody = body;
                // ToMessageBody combines the plain TextBody, the HTML body and the linked logo
                // into one MIME body.
                message.Body = builder.ToMessageBody();

                // Send the email via the company's SMTP server
                PasswordHelper ph = new PasswordHelper();
                using (SmtpClient client = new SmtpClient())
                {
                    // The server certificate is accepted only when validation reported no policy
                    // errors, so a name mismatch or an untrusted chain makes Connect throw.
                    client.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
                    if (company.SMTPSsl)
                    {
                        // SMTPSsl means implicit TLS from the first byte; otherwise the connection
                        // must upgrade with STARTTLS, and a server that does not offer it is refused
                        // before the login is sent.
                        client.Connect(company.SMTPAddress, company.SMTPPort, MailKit.Security.SecureSocketOptions.SslOnConnect);
                    }
                    else
                    {
                        client.Connect(company.SMTPAddress, company.SMTPPort, MailKit.Security.SecureSocketOptions.StartTls);
                    }

                    // Decryption happens after the connection is up and right before login; the
                    // client is disposed at the end of the using block whether or not Send
                    // succeeds.
                    ph.EncryptedPassword = company.SMTPPassword;
                    client.Authenticate(new NetworkCredential(company.SMTPUsername, ph.DecryptWithByteArray()));
                    client.Send(message);
                }
            }
            catch (Exception ex)
            {
                // Chains the message with up to two inner messages and rethrows with the original
                // as inner exception, so a failed send never reaches the return below.
                msg += ex.Message;
                if (ex.InnerException != null)
                {
                    msg += ex.InnerException.Message + Environment.NewLine + Environment.NewLine;
                    if (ex.InnerException.InnerException != null)
                    {
                        msg += ex.InnerException.InnerException.Message + Environment.NewLine;
                    }
                }
                throw new NotImplementedException(msg, ex);
            }
            return msg;
        }

        /// <summary>
        /// Import errors are listed before web service errors, and the footer total counts both
        /// lists: 2 import errors and 3 service errors give five rows and a total of 5. A null list
        /// adds no rows and counts as 0.
        /// </summary>
        private string CreateReport(Company company, string csvFileName, List<Business.WebServices.HaulierData.Error> errors, List<Error> importErrors)
        {
            string report = string.Empty;
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(headerTemplate(company, csvFileName));
            
                sb.Append(thead());

                if (importErrors != null)
                {
                    foreach (var error in importErrors)
                    {
                        sb.Append(tbodyErrors(error));
                    }
                }

                if (errors != null)
                {
                    foreach (var error in errors)
                    {
                        sb.Append(tbody(error));
                    }
                }

                int totalErrors = (errors != null ? errors.Count() : 0) + (importErrors != null ? importErrors.Count() : 0);

                sb.Append(tfooter(company, totalErrors));

                sb.Append(footerTemplate(company));

                report = sb.ToString();
            }
            catch (Exception ex)
            {
                // The rethrown exception carries ex's message and ex's inner exception rather than
                // ex itself.
                throw new NotImplementedException(ex.Message, ex.InnerException);
            }
            return report;

        }

        /// <summary>
        /// Lays out a fixed 630-pixel, three-column header with logo placeholder, processed file
        /// name and report title, then date and time rows. Date and time come from two separate
        /// DateTime.Now reads.
        /// </summary>
        private string headerTemplate(Company company, string csvFile)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            sb.Append("<html xmlns=\"http://www.w3.org/1999/xhtml\" >");
            sb.Append("<head>");
            sb.Append("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />");
            sb.Append("<title>Automated Email</title>");
            sb.Append("</head>");
            sb.Append("<body>");
            sb.Append("<table width=\"630\" border=\"2\"  cellspacing=\"0\" cellpadding=\"3\">");
            sb.Append("  <tr >");
            sb.Append("    <th width=\"150\" ><div style=\"font-family: Arial; font-size:10pt; font-weight: bold;  \"><img src=\"cid:image1\"></div></th>");
            sb.Append("    <th ><div style=\"font-family: Arial; font-size:10pt; font-weight: bold; \">");
            sb.Append("        <div>Processing File:</div>");
            sb.Append(string.IsNullOrEmpty(csvFile) ? string.Empty : "<div> " + csvFile + " </div>");
            sb.Append("      </div></th>");
            sb.Append("    <th><div style=\"font-family: Arial; font-size:20pt;  font-weight: bold;  \">");
            sb.Append("        <div>SolviNia™ </div>");
            sb.Append("        <div>TRANSMISSION</div>");
            sb.Append("        <div>REPORT</div>");
            sb.Append("      </div></th>");
            sb.Append("  </tr>");
            sb.Append("  <tr>");
            sb.Append("    <td><div style=\"font-family: Arial; font-size:10pt; text-align: right; font-weight: bold;  \">Date:</div></td>");
            sb.Append("    <td><div style=\"font-family: Arial; font-size:10pt; font-weight: normal;   \">" + DateTime.Now.ToLongDateString() + "</div></td>");
            sb.Append("    <td rowspan=\"2\">&nbsp;</td>");
            sb.Append("  </tr>");
            sb.Append("  <tr>");
            sb.Append("    <td><div style=\"font-family: Arial; font-size:10pt; text-align: right; font-weight: bold;  \">Time:</div></td>");
            sb.Append("    <td><div style=\"font-family: Arial; font-size:10pt; font-weight: normal;   \">" + DateTime.Now.ToLongTimeString() + "</div></td>");
            sb.Append("  </tr>");
            sb.Append("</table>");

            return sb.ToString();
        }

        /// <summary>
        /// Opens the error table and its tbody and leaves both open; tfooter must follow the rows
        /// to close them.
        /// </summary>
        private string thead()
        {
            StringBuilder sb = new StringBuilder();

            // error messages
            sb.Append("<br />");
            sb.Append("<table width=\"630\" border=\"2\"  cellspacing=\"0\" cellpadding=\"3\">");
            sb.Append("  <thead>");
            sb.Append("    <tr>");
            sb.Append("      <th width=\"15%\" scope=\"col\"><div style=\"font-family: Arial; font-size:10pt; font-weight: bold;  \">Error No</div></th>");
            sb.Append("      <th width=\"70%\" scope=\"col\"><div style=\"font-family: Arial; font-size:10pt; font-weight: bold;  \">Description</div></th>");
            sb.Append("      <th width=\"15%\" scope=\"col\"><div style=\"font-family: Arial; font-size:10pt; font-weight: bold;  \">Error Type</div></th>");
            sb.Append("    </tr>");
            sb.Append("  </thead>");
            sb.Append(" <tbody>");

            return sb.ToString();
        }

        /// <summary>
        /// Renders one table row for a web service error: number, description passed through
        /// spellCheck, and the type's text.
        /// </summary>
        private string tbody(Business.WebServices.HaulierData.Error error)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("  <tr valign=\"top\">");
            // ToString on a number never yields an empty string, so the check only matters for
            // text fields; a null ErrorDescription gives an empty cell.
            sb.Append("    <td><div style=\"font-family: Arial; font-size:10pt; font-weight: normal;text-align: center;   \">" + (string.IsNullOrEmpty(error.ErrorNumber.ToString()) ? string.Empty : error.ErrorNumber.ToString()) + "</div></td>");
            sb.Append("    <td><div style=\"font-family: Arial; font-size:10pt; font-weight: normal; text-align: left;  \">" + (string.IsNullOrEmpty(error.ErrorDescription) ? string.Empty : spellCheck(error.ErrorDescription)) + "</div></td>");
            sb.Append("    <td><div style=\"font-family: Arial; font-size:10pt; font-weight: normal; text-align: center;  \">" + (string.IsNullOrEmpty(error.ErrorType.ToString()) ? string.Empty : error.ErrorType.ToString()) + "</div></td>");
            sb.Append("  </tr>");

            return sb.ToString();
        }
        /// <summary>
        /// Same three-cell row as tbody, for the import Error type; a change to one row layout
        /// needs the same change in the other to keep the columns aligned.
        /// </summary>
        private string tbodyErrors(Error error)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("  <tr valign=\"top\">");
            sb.Append("    <td><div style=\"font-family: Arial; font-size:10pt; font-weight: normal;text-align: center;   \">" + (string.IsNullOrEmpty(error.ErrorNumber.ToString()) ? string.Empty : error.ErrorNumber.ToString()) + "</div></td>");
            sb.Append("    <td><div style=\"font-family: Arial; font-size:10pt; font-weight: normal; text-align: left;  \">" + (string.IsNullOrEmpty(error.ErrorDescription) ? string.Empty : spellCheck(error.ErrorDescription)) + "</div></td>");
            sb.Append("    <td><div style=\"font-family: Arial; font-size:10pt; font-weight: normal; text-align: center;  \">" + (string.IsNullOrEmpty(error.ErrorType.ToString()) ? string.Empty : error.ErrorType.ToString()) + "</div></td>");
            sb.Append("  </tr>");

            return sb.ToString();
        }

        /// <summary>
        /// Closes the tbody opened by thead and then the table, showing the total under the Error
        /// Type column with its label spanning the first two columns.
        /// </summary>
        private string tfooter(Company company, int totalErrors)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("  </tbody>");
            sb.Append("  <tfoot>");
            sb.Append("    <tr>");
            sb.Append("    <th colspan=\"2\"><div style=\"font-family: Arial; font-size:10pt; text-align: right; font-weight: bold;   \">Total Errors</div></th>");
            sb.Append("    <th ><div style=\"font-family: Arial; font-size:10pt; font-weight: bold;   \">" + totalErrors.ToString() + "</div></th>");
            sb.Append("    </tr>");
            sb.Append("  </tfoot>");
            sb.Append("</table>");

            return sb.ToString();
        }

        /// <summary>
        /// Closes the outer footer div, then body and html opened by headerTemplate.
        /// EmailDisclaimer is inserted as is; a null disclaimer leaves an empty div.
        /// </summary>
        private string footerTemplate(Company company)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<br />");
            sb.Append("<div style=\"font-family: Arial; font-size:10pt; width:630px; padding:3px; \">");
            // Every div is closed, also when its field is empty.
            sb.Append("<div style=\"font-size: 10.0pt; font-family: Calibri; font-weight: normal; color: #000; padding: 3px\"> " + (string.IsNullOrEmpty(company.Name) ? string.Empty : company.Name) + "</div>");
            // The E-mail label appears only when Email has text.
            sb.Append("<div style=\"font-size: 10.0pt; font-family: Calibri; color: #000; padding: 3px\">" +
            "<div> " + (string.IsNullOrEmpty(company.Email) ? string.Empty :
            "<b>E-mail:&nbsp;</b>" + company.Email) + "</div></div>");
            sb.Append("<div style=\"font-size: 8.0pt; font-family: Verdana; color: #7F7F7F; padding: 3px\">" + company.EmailDisclaimer + "</div>");
            sb.Append("</div>");
            sb.Append("</body>");
            sb.Append("</html>");
            return sb.ToString();
        }
        /// <summary>
        /// Applies plain, case-sensitive replacements one after another, each in a single
        /// left-to-right pass.
        /// </summary>
        private string spellCheck(string s)
        {
            // One pass only: "number number number" becomes "number number", since the first match
            // consumes two words and the rest is left as is.
            s = s.Replace("number number", "number");
            // The replacement is lower case, so "5 Liters" becomes "5 litres".
            s = s.Replace("Liters", "litres");
            s = s.Replace("Recieving", "Receiving");
            s = s.Replace("registrationnumber", "registration number");
            return s;
        }
    }
}
