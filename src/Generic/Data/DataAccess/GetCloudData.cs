/*
 * Holds process-wide static licence and cloud-database state, filled from the registry and a web
 * server, plus helpers that format values as SQL literals. ReadUserModules first puts the
 * registered email into RegUser. If Windows reports an internet connection, it then reads a
 * per-user, per-machine page for module flags and a database name; success sets PaidLicence,
 * failure probes the server through LicenceCheckEnabled. FTPwithinTrial needs AppName and RegUser
 * set first and derives TrialDaysRemaining from a page's Last-Modified date. The connection
 * builders read DatabaseName and LocalCloud.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Data;
using Microsoft.Win32;
using LanviTia.Generic.Business.Model;
using System.Runtime.InteropServices;

namespace LanviTia.Generic.Data.DataAccess
{
    public class GetCloudData
    {
        /// <summary>
        /// Starts true and is changed only by LicenceCheckEnabled, which sets it according to
        /// whether the server answered.
        /// </summary>
        public static bool LicenceCheckIsEnabled = true;
        /// <summary>
        /// Win32 call that returns true when the machine reports an internet connection; the flags
        /// it returns through Description are not used here.
        /// </summary>
        [DllImport("wininet.dll")]
        static extern bool InternetGetConnectedState(out int Description, int ReservedValue);
        public static bool IsError = false;
        public static bool LocalCloud = false;

        public static string RegUser
        { get; set; }
        
        public static string ComputerFingerPrint
        {
            get
            {
               return FingerPrint.Value();
            }
        }

        public static string DatabaseName
        {
            get;set;
        }

        public static bool TrialLicenceFileFound
        { get; set; }
        
        public static int TrialDaysRemaining
        { get; set; }

        public static string AppName
        { get; set; }

        public static void ReadUserModules(string regEntry)
        {
            // Runs before the connection check, so RegUser is set even when the machine is
            // offline.
            getUserFromRegistry(regEntry);

            int Desc;
            if (InternetGetConnectedState(out Desc, 0))
            {
                if (!string.IsNullOrEmpty(RegUser))
                {
                    HttpWebResponse ret = null;
                    HttpWebRequest wrq = null;
                    // Example: regEntry "Sales", RegUser "user@host" and fingerprint F request
                    // users/sales_user_host_F_p.html from the licence server.
                    string address = "http://www.cloudhost.example/users/" + ((regEntry.ToLower() + "_" + RegUser.Replace('@', '_') + "_" + ComputerFingerPrint) + "_p.html");
                    try
                    {
                        wrq = (HttpWebRequest)WebRequest.Create(new Uri(address));
                        wrq.Timeout = 5000;
                        string line;
                        // GetResponse throws on a missing page, an error status or the 5000 ms
                        // timeout. Any of these leads to the catch block, which clears
                        // PaidLicence.
                        using (StreamReader reader = new StreamReader(wrq.GetResponse().GetResponseStream()))
                        {
                            while ((line = reader.ReadLine()) != null)
                            {
                                // Each line is tested on its own. A "Login User Module" line sets
                                // the flag, which this method only ever sets to true. A "Database
                                // Name" line yields the trimmed text after its last '='.
                                if (line.Contains("Login User Module"))
                                {
                                    LoginUserModule = true;
                                }
                                else if (line.Contains("Database Name"))
                                {
                                    DatabaseName = line.Split('=').Last().Trim();
                                }

                                // The end marker is tested after the key tests, so a marker line
                                // that also contains a key is still read before the loop stops.
                                if (line.Contains("End Of Modules"))
                                {
                                    break;
                                }
                            }
                        }

                        // Set whenever the page was read without an exception, whatever it
                        // contained.
                        PaidLicence = true;
                    }
                    catch
                    {
                        // Records whether the server answers at all, which separates a missing
                        // user page from an unreachable server.
                        LicenceCheckEnabled();

                        PaidLicence = false;
                    }
                    finally
                    {
                        if (ret != null)
                        {
                            ret.Close();
                        }
                    }
                }
            }
            else
            {
                // An offline machine is treated as unpaid without contacting the server.
                PaidLicence = false;
            }
        }

        private static void getUserFromRegistry(string regEntry)
        {
            object result = null;
            string regKey = string.Empty;
            try
            {
                RegistryKey keyValue;
                // On 64-bit Windows, 32-bit application entries under HKLM\SOFTWARE live below
                // Wow6432Node, so that path is opened when the OS check reports 64-bit.
                if (OperatingSystemVersion.Is64Bit())
                {
                    keyValue = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\" + regEntry);
                }
                else
                {
                    keyValue = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\" + regEntry);
                }
                if (keyValue != null)
                {
                    regKey = keyValue.Name;
                    // Registry.GetValue needs the full key name, which keyValue.Name supplies. The
                    // key exists at this point, so a missing Email value returns the default "Not
                    // Exist", and RegUser takes that text.
                    result = Registry.GetValue(regKey, "Email", "Not Exist");
                }

                // When the key is absent, result stays null and RegUser becomes empty, so
                // ReadUserModules skips the web lookup. Exceptions are swallowed and leave RegUser
                // at its previous value.
                if (result == null)
                {
                    RegUser = string.Empty;
                }
                else
                {
                    RegUser = result.ToString();
                }
            }
            catch { }
        }

        public static bool LoginUserModule;

        public static bool PaidLicence;
       
        public static void FTPwithinTrial()
        {
            HttpWebResponse ret = null;
            HttpWebRequest wrq = null;
            TrialLicenceFileFound = false;
            // Throws before the try block if AppName or RegUser is null. The page name follows the
            // ReadUserModules pattern but uses AppName and has no _p suffix.
            string address = "http://www.cloudhost.example/users/" + AppName.ToLower() + "_" + RegUser.Replace('@', '_') + "_" + ComputerFingerPrint + ".html";
            TrialDaysRemaining = 0;
            try
            {
                wrq = (HttpWebRequest)WebRequest.Create(new Uri(address));
                wrq.Timeout = 5000;

                ret = (HttpWebResponse)wrq.GetResponse();

                // The trial lasts 30 days from the page's Last-Modified time, measured against
                // NetworkTime.GetNetworkDateTime(). Days truncates: a page modified 12 days 23
                // hours earlier gives 18, and one older than 30 days gives a negative count.
                TrialDaysRemaining = 30 - NetworkTime.GetNetworkDateTime().Subtract(ret.LastModified).Days;
                TrialLicenceFileFound = true;
            }
            catch {
                // Any failure, including a missing page, leaves TrialDaysRemaining at 0.
                TrialLicenceFileFound = false;
            }
            finally
            {
                if (ret != null)
                {
                    ret.Close();
                }
            }
        }

        public static void LicenceCheckEnabled()
        {
            try
            {
                // A HEAD request to the users folder only tests that the server is reachable; any
                // response that does not throw counts as a success.
                WebRequest request = WebRequest.Create("http://www.cloudhost.example/users/");
                request.Timeout = 5000;
                request.Method = "HEAD";
                request.GetResponse();

                LicenceCheckIsEnabled = true;
            }
            catch
            {
                LicenceCheckIsEnabled = false;
            }
        }

        public static string ParseBool(bool value, DatabaseType databaseType)
        {
            // bool.ToString() gives "True" or "False". MySQL takes the bare word as a boolean
            // literal, while SQL Server gets 'True' or 'False', which it converts for a bit
            // column.
            return databaseType == DatabaseType.MySQL ? value.ToString() : "'"+value.ToString()+"'";
        }

        public static string ParseFileName(string value, DatabaseType databaseType)
        {
            // Every engine except MsSQL gets doubled backslashes, so C:\x becomes C:\\x for MySQL.
            return databaseType == DatabaseType.MsSQL ? value : value.Replace(@"\", @"\\");
        }

        public static string ParseDateTime(DateTime? datetime, DatabaseType databaseType)
        {
            string nullRes = "null"; if (databaseType == DatabaseType.MySQL) nullRes = "NULL";
            // Emits a quoted yyyy-MM-dd HH:mm:ss value, which drops fractional seconds. A null
            // gives the unquoted SQL null keyword, which differs between engines only in case.
            return datetime.HasValue ? "'" + datetime.Value.ToString("yyyy-MM-dd HH:mm:ss") + "'" : nullRes;
        }

        public static string ParseInt32(int? i, DatabaseType databaseType)
        {
            string nullRes = "null"; if (databaseType == DatabaseType.MySQL) nullRes = "NULL";
            return i.HasValue ? i.ToString() : nullRes;
        }

        /// <summary>
        /// True only when the column exists and holds a value. For MySQL, any non-DBNull value
        /// counts, including an empty string. For other engines the value's text must be non-empty.
        /// A missing column makes the indexer throw, which yields false.
        /// </summary>
        public static bool IsReadable(IDataReader r, string field, DatabaseType databaseType)
        {
            bool res = false;
            try
            {
                if (databaseType == DatabaseType.MySQL)
                {
                    r[field].ToString();
                    if (r[field].GetType().Name.ToString() != "DBNull") res = true;
                }
                else
                {
                    res = !string.IsNullOrEmpty(r[field].ToString());
                }
            }
            catch { res = false; }
            return res;
        }
    }
}
