/*
 * Internal contract for a named endpoint with Connect and Disconnect, a last message, and
 * connection status exposed as an event and a property.
 */
#region

using LorraLin.ClientServer;
using LorraLin.Common.Utils;

#endregion

namespace LorraLin.Interface.Core {
    internal interface IClient {
        string Name { get; }
        string LastMessage { get; }
        void Connect ();
        void Disconnect ();
        event Deleg <LorraLin.ClientServer.ConnectionStatus> ConnectionStatusUpdated;
        ConnectionStatus CurrentStatus { get;  }
    }
}
