/*
 * Declares a listener: a connector that accepts transport clients either synchronously or through
 * BeginAccept and EndAccept, reports its address and auto-reopen time, and enables receiving per
 * client.
 */
using System;

namespace LorraLin.ClientServer
{
    /// Interface for listeners.
    public interface IListener : IConnector
    {
        string Address { get; }

        double AutoReopenTime { get; set; }

        ITransportClient Accept();

        IAsyncResult BeginAccept(AsyncCallback callback, Object state);

        ITransportClient EndAccept(IAsyncResult asyncResult);

        void EnableReceive(ITransportClient client);
    }
}
