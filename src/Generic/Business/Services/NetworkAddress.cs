/*
 * Returns the machine's public IP as a web service reports it, cut out of the reply text; any
 * failure is swallowed and gives an empty string.
 */
using System;
using System.IO;
using System.Net;

namespace LanviTia.Generic.Business.Services
{
    public static class NetworkAddress
    {
        public static string GetInternetAddress()
        {
            string whatIsMyIp = "http://checkip.dyndns.org";
            string result = string.Empty;

            try
            {
                WebRequest wr = WebRequest.Create(whatIsMyIp);
                using (WebResponse response = wr.GetResponse())
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    string responseText = sr.ReadToEnd().Trim();
                    string[] strArray = responseText.Split(':');
                    string address = strArray[1].Substring(1);
                    string[] strAddress = address.Split('<');
                    result = strAddress[0];
                }
            }
            catch
            {
            }

            return result;
        }
    }
}
