using System;
using System.Security.Cryptography;
using System.Text;

namespace LanviTia.Generic.Business.Model
{
    /// <summary>
    /// Identifies this computer in the licence file names: a hash of the machine name, the
    /// processor count and the operating system, as upper-case hex.
    /// </summary>
    public static class FingerPrint
    {
        public static string Value()
        {
            string machine = Environment.MachineName + "|" + Environment.ProcessorCount + "|" + Environment.OSVersion.VersionString;
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(machine))).Replace("-", string.Empty);
            }
        }
    }
}
