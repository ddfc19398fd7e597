/*
 * Declares a transport client: a connector with local, remote and fixed addresses, a byte sender
 * and receiver, the last exception, async-send warning and error times, a name callback and send
 * statistics.
 */
using System;
using LorraLin.Common.Utils;

namespace LorraLin.ClientServer
{
    /// Defines the common interface for clients.
    public interface ITransportClient : IConnector
    {
        string Address { get; set; }

        string RemoteAddress { get; }

        string FixedAddress { get; }

        Exception LastException { get; }

        IByteSender ByteSender { get; }

        IByteReceiver ByteReceiver { get; }

        bool TimeAsyncSends { get; set; }

        bool DebugPrints { get; set; }

        object SyncRoot { get; }

        double AsyncBeginSendWarningTime { get; set; }

        double AsyncBeginSendErrorTime { get; set; }

        RetDeleg<string, object> NameCallback { get; set; }

        SendStatistics CollectStatistics();
    }
}
