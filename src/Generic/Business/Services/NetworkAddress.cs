using System;
using System.Net;
using System.IO;

namespace LanviTia.Generic.Business.Services
{
    public static class NetworkAddress
    {
        /// <summary>
        /// Returns an empty string on any failure, so the error email still sends without it.
        /// </summary>
        public static string GetInternetAddress()
        {
            string url = "http://checkip.dyndns.org";
            string address = string.Empty;
            try
            {
                WebRequest req = WebRequest.Create(url);
                using (WebResponse resp = req.GetResponse())
                using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                {
                    string response = sr.ReadToEnd().Trim();
                    // Expects a reply of the form "...: address<...", taking the text after the
                    // first colon, dropping one leading space and stopping at the next '<'.
                    string[] a = response.Split(':');
                    string a2 = a[1].Substring(1);
                    string[] a3 = a2.Split('<');
                    address = a3[0];
                }
            }
            catch { }
            return address;
        }
    }
}
