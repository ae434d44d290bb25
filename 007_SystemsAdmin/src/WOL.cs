using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace SystemsAdmin
{
    /// <summary>Wake-on-LAN.</summary>
    public static class WOL
    {
        /// <summary>The UDP port that wake-up packets are sent to.</summary>
        public const int PORT = 9;

        /// <summary>
        /// Sends the magic packet for the MAC address ("00-1A-2B-3C-4D-5E" or with colons): six 0xFF
        /// bytes, then the address sixteen times, by UDP broadcast to the WakeOnLanAddress setting.
        /// </summary>
        public static void WakeFunction(string mac)
        {
            byte[] mac_bytes = mac.Split('-', ':').Select(pair => Convert.ToByte(pair, 16)).ToArray();
            byte[] packet = Enumerable.Repeat((byte)0xFF, 6).Concat(Enumerable.Repeat(mac_bytes, 16).SelectMany(b => b)).ToArray();
            using (UdpClient client = new UdpClient { EnableBroadcast = true })
            {
                client.Send(packet, packet.Length, new IPEndPoint(IPAddress.Parse(Properties.Settings.Default.WakeOnLanAddress), PORT));
            }
        }
    }
}
