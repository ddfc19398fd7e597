using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;


namespace WELTERIX.Common.Util
{
    /// <summary>
    /// Finds the public address through outside HTTP services, and the local address the OS would
    /// use to reach a destination.
    /// </summary>
    public class NetworkIP
    {
        /// <summary>
        /// List of externally visible IP address deliver agencies.
        /// </summary>
        public static List<string> _ipResourceList = new List<string>()
        {
            "https://ipinfo.io_/ip/",
            "https://api.ipify.org_/",
            "http://checkip.amazonaws.com_/",
            "https://wtfismyip.com/text",
            "https://myip.dnsdynamic.com/",
            "https://icanhazip.com_/"
        };
        /// <summary>
        /// Returns externally visible IP address of the client
        /// </summary>
        /// <returns>203.0.113.34</returns>
        public static string GetPublicIp()
        {
            string result = string.Empty;
            // In case that http request fail - try another ip data delivery servise
            // works for ip server response over time out
            int serviceIndex = 0;
            // Tries each service in list order until one returns non-empty text. A service that
            // throws or returns only whitespace moves on to the next one. Returns an empty string
            // when every service fails.
            while (result == string.Empty)
            {
                if (serviceIndex == _ipResourceList.Count)
                    break;
                try
                {
                    // Download ip by string 
                    result = new WebClient().DownloadString(_ipResourceList[serviceIndex]);
                    result = result.Trim().Normalize();
                }
                catch (Exception) { }
                serviceIndex++;
            }
            return result;
        }
        /// <summary>
        /// Returns LAN CARD IP address that is connected to a specific ip address and port.
        /// </summary>
        /// <param name="destIP">Destination IP Address</param>
        /// <param name="destPort">Destination Port</param>
        /// <returns>string - IP Address</returns>
        public static string LocalIPforDestination(string destIP, int destPort)
        {
            // Returned unchanged when anything fails, including a bad address.
            string res = "127.0.0.1";
            try
            {
                // Connecting a UDP socket sends no packet. It only picks a route, so LocalEndPoint
                // shows the local address for that route. Only IPv4 is covered.
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP))
                {
                    socket.Connect(destIP, destPort);
                    res = (socket.LocalEndPoint as IPEndPoint).Address.ToString();
                }
            }
            catch (Exception) { }
            return res;
        }

        /// <summary>
        /// Returns LAN CARD IP address that is connected to a specific ip address and port.
        /// Formats: 
        /// http(s)://<server>:<port> | <server>:<port> | <server>
        /// </summary>
        /// <param name="dest">Destination Address</param>
        /// <returns>string - IP Address</returns>
        public static string LocalIPforDestination(string dest)
        {
            string res = "127.0.0.1";
            try
            {
                string ip = string.Empty;
                // Used when no port is given or it does not parse. A UDP connect does not need the
                // port to be open.
                int port = 65534;
                if (dest == null || dest == string.Empty)
                {
                    throw new ArgumentNullException("dest");
                }
                string[] splitResult = dest.Split(':');
                if (splitResult.Count() > 3)
                {
                    throw new ArgumentException("destination url is in the wrong format. Accepted Formats: http(s)://<server>:<port> | <server>:<port> | <server>", "dest");
                }
                else if (splitResult.Count() == 3)
                {
                    // The address part still carries the "//" of the scheme, which is removed
                    // next.
                    ip = splitResult[1];
                    // remove forward slashes
                    while (ip.Contains("/"))
                        ip = ip.Remove(ip.IndexOf('/'), 1);
                    // get port
                    if (!int.TryParse(splitResult[2], out port))
                        port = 65534;
                }
                else if (splitResult.Count() == 2)
                {
                    ip = splitResult[0];
                    if (!int.TryParse(splitResult[1], out port))
                        port = 65534;
                }
                else
                {
                    ip = splitResult[0];
                }
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP))
                {
                    socket.Connect(ip, port);
                    res = (socket.LocalEndPoint as IPEndPoint).Address.ToString();
                }
            }
            catch (Exception) { }
            return res;
        }
    }
}
