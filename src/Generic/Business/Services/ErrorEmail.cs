/*
 * Builds a plain-text report of an exception, together with facts about the running machine, and
 * mails it over SMTP. SendError writes a timestamp first. It follows with any text a caller left
 * in errorMessage, the messages of the exception and up to two inner levels, and the stack trace.
 * It ends with host name, local IP addresses, the public address from
 * NetworkAddress.GetInternetAddress, assembly version, user, machine name and OS version. AppName
 * must be set first, since both mail addresses are built from it, and any failure is rethrown as
 * NotImplementedException wrapping the original.
 */
using System;
using System.Net.Mail;
using System.Net;
using System.Reflection;
using LanviTia.Generic.Business.Model;

namespace LanviTia.Generic.Business.Services
{
    public static class ErrorEmail
    {
        /// <summary>
        /// Static state shared by all callers: text set before a call heads that call's message
        /// and is cleared once used, so no error is carried into a later mail.
        /// </summary>
        public static string errorMessage;
        public static string AppName {get; set;}
        public static void SendError(Exception _ex)
        {
            try
            {
                var mail = new MailMessage();
                var client = new SmtpClient();

                mail.From = new MailAddress(AppName.ToLower() + "@mail.example", AppName + " Error");
                mail.To.Add(new MailAddress(AppName.ToLower() + "error@mail.example", "LanviTia™"));
                mail.Subject = "Error Message";
                mail.IsBodyHtml = false;

                string msg = null;
                // msg starts as null; concatenation treats null as empty, so the first += simply
                // yields the header line.
                msg += AppName + " Error - Occurred on " + DateTime.Now.ToLongDateString() + " @ " + DateTime.Now.ToLongTimeString() + Environment.NewLine + Environment.NewLine;

                // The prefix, the outer message and the first inner message are joined with no
                // separator of their own. If anything throws before errorMessage is reset below,
                // the prefix stays set for the next call.
                errorMessage += _ex.Message;
                if (_ex.InnerException != null)
                {
                    errorMessage += _ex.InnerException.Message + Environment.NewLine + Environment.NewLine;
                    if (_ex.InnerException.InnerException != null)
                    {
                        errorMessage += _ex.InnerException.InnerException.Message + Environment.NewLine;
                    }
                }
                msg += errorMessage;
                errorMessage = null;

                msg += Environment.NewLine + _ex.StackTrace;

                string hostName = Dns.GetHostName();
                msg += Environment.NewLine + string.Format("Local Machine's Host Name: " + hostName);

                // IP Addresses
                IPHostEntry hostEntry = Dns.GetHostEntry(hostName);
                // GetHostEntry throws if the host name cannot be resolved, which lands in the
                // catch and no mail is sent. Addresses are numbered from 0, as in "IP Address 0:
                // ...".
                IPAddress[] addresses = hostEntry.AddressList;
                for (int i = 0; i < addresses.Length; i++)
                {
                    msg += Environment.NewLine + string.Format("IP Address {0}: {1} ", i, addresses[i].ToString());
                }

                // Internet Address
                msg += Environment.NewLine + string.Format("Internet Address: {0}", NetworkAddress.GetInternetAddress());

                // Version Number
                Version version = Assembly.GetExecutingAssembly().GetName().Version;

                // The version is that of the assembly holding ErrorEmail, not of the calling
                // application.
                msg += Environment.NewLine + string.Format("Version: v{0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);

                // Login Name
                msg += Environment.NewLine + string.Format("Current Logged UserName: " + Environment.UserName);

                // PC Name
                msg += Environment.NewLine + string.Format("Local Machine Name: " + Environment.MachineName);

                // OS Version
                msg += Environment.NewLine + string.Format("OS Version: " + Environment.OSVersion.VersionString);

                mail.Body = msg;
                client.Host = "smtp.gmail.com";
                client.Port = 587;
                // The SMTP password is kept encrypted and only decrypted when the credential is
                // built; EnableSsl on port 587 upgrades the connection with STARTTLS before
                // sending.
                PasswordHelper passwordHelper = new PasswordHelper();
                passwordHelper.EncryptedPassword = "ENCRYPTED_PASSWORD_PLACEHOLDER";
                client.Credentials = new NetworkCredential("noreply@mail.example", passwordHelper.DecryptWithByteArray());
                client.EnableSsl = true;
                client.Send(mail);
            }
            catch (Exception ex)
            {
                // Collects the failure's message plus up to two inner messages and rethrows them
                // with the original as inner exception, so callers see one exception whichever
                // step failed.
                string msg = null;
                msg += ex.Message;
                if (ex.InnerException != null)
                {
                    msg += ex.InnerException.Message + Environment.NewLine + Environment.NewLine;
                    if (ex.InnerException.InnerException != null)
                    {
                        msg += ex.InnerException.InnerException.Message + Environment.NewLine;
                    }
                }
                // its been said that its much better to throw exceptions rather than return something like -1
                // that does not mean anything.
                throw new NotImplementedException(msg, ex);
            }
        }
    }
}
