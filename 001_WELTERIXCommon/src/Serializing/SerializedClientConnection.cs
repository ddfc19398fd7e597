/*
 * Pairs an accepted client's socket with a binary formatter of its own, and declares the handler
 * shapes for events about a connection and about a message received on it. The connection only
 * holds these two objects. Callers read and write through the getters.
 */
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace WELTERIX.Common.Serializing
{
    public delegate void SerializedClientConnectionHandler(SerializedClientConnection clientConnection);

    public delegate void SerializedClientMessageReceivedEventHandler(SerializedClientConnection clientConnection, SerializedMessage message);

    /// <summary>
    /// One client accepted by a SerializedServer: its socket and the formatter that writes
    /// messages to it.
    /// </summary>
    public class SerializedClientConnection
    {
        private TcpClient tcpClient;
        /// <summary>
        /// Created with the connection and never replaced, so each client keeps its own formatter
        /// instead of sharing one.
        /// </summary>
        private IFormatter formatter = new BinaryFormatter();

        public SerializedClientConnection(TcpClient tcpClient)
        {
            this.tcpClient = tcpClient;
        }

        public TcpClient TcpClient
        {
            get { return tcpClient; }
        }

        public IFormatter Formatter
        {
            get { return formatter; }
        }
    }
}
