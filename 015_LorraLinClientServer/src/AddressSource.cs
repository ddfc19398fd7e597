using System.Net;

namespace LorraLin.ClientServer
{
    /// <summary>
    /// One fixed address: the IP, the host name it was given as, and the port. There is no other
    /// address to move to after a failure.
    /// </summary>
    public class AddressSource : IAddressSource
    {
        public AddressSource(IPAddress address, string hostname, int port)
        {
            Address = address;
            Hostname = hostname;
            Port = port;
        }

        public IPAddress Address { get; }
        public string Hostname { get; }
        public int Port { get; }

        public bool FailMoveNext()
        {
            return false;
        }

        /// <summary>
        /// "host:port", the form MultiAddressSource.Parse reads.
        /// </summary>
        public override string ToString()
        {
            return Hostname + ":" + Port;
        }
    }
}
