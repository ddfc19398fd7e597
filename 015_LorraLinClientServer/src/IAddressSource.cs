/*
 * Exposes an IP address and port, plus a bool-returning FailMoveNext step.
 */
using System.Net;

namespace LorraLin.ClientServer
{
    public interface IAddressSource
    {
        IPAddress Address { get; }
        int Port { get; }
        bool FailMoveNext();
    }
}
