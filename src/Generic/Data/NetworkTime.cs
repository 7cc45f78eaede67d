using System;
using System.Net;
using System.Net.Sockets;

namespace LanviTia.Generic.Data
{
    public class NetworkTime
    {

        /// <summary>
        /// Falls back to the local clock if no reply arrives in time.
        /// </summary>
        public static DateTime GetNetworkDateTime()
        {
            var ntpData = new byte[48];
            // 0x1B asks for leap indicator 0, version 3, client mode; the other 47 bytes stay
            // zero.
            ntpData[0] = 0x1B;

            IPAddress[] addresses = Dns.GetHostEntry("time.windows.com").AddressList;
            IPEndPoint ipEndPoint = new IPEndPoint(addresses[0], 123);
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.Connect(ipEndPoint);
            socket.Send(ntpData);
            // Poll counts in microseconds, so this waits up to two seconds.
            if (socket.Poll(2000000, SelectMode.SelectRead))
            {
                socket.Receive(ntpData);
                socket.Close();
            }
            else
            {
                socket.Close();
                // It means no data available at requested address after requested time. May be network connction is not available.
                return DateTime.Now;
            }

            //Offset to get to the "Transmit Timestamp" field (time at which the reply 
            //departed the server for the client, in 64-bit timestamp format."
            //Integer part in big-endian byte order, containing seconds since 1900-01-01
            ulong intPart = BitConverter.ToUInt32(ntpData, 40);
            //Fractional part, multiply it by 1000 to convert to milliseconds
            ulong fractPart = BitConverter.ToUInt32(ntpData, 44); 

            //Reverse to little-endian byte order
            intPart = SwapEndianness(intPart);
            fractPart = SwapEndianness(fractPart);

            // Seconds and the 32-bit binary fraction both become milliseconds, so a fraction of
            // 0x80000000 adds 500 ms. The math is done in ulong, so seconds times 1000 cannot
            // overflow.
            var milliseconds = (intPart * 1000) + (fractPart * 1000) / 0x100000000L;

            // The time is given in UTC, and the timestamp is the number of milliseconds since 1900-01-01
            var networkDateTime = (new DateTime(1900, 1, 1)).AddMilliseconds((long)milliseconds);

            return networkDateTime;
        }

        /// Swap bytes
        private static uint SwapEndianness(ulong x)
        {
            // Only the low 32 bits are used; 0x11223344 becomes 0x44332211.
            return (uint)(((x & 0x000000ff) << 24) +
                           ((x & 0x0000ff00) << 8) +
                           ((x & 0x00ff0000) >> 8) +
                           ((x & 0xff000000) >> 24));
        }
    }
}
