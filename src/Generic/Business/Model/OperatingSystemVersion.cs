/*
 * Reports whether the operating system is 64-bit, even when asked from a 32-bit process.
 */
using System;

namespace LanviTia.Generic.Business.Model
{
    public static class OperatingSystemVersion
    {
        public static bool Is64Bit()
        {
            return Environment.Is64BitOperatingSystem;
        }
    }
}
