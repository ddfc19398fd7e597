using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;

namespace LorraLin.ClientServer
{
    /// <summary>
	/// Class to manufacture SslTcpClient objects that are connected.
	/// </summary>
    public class SslTcpListener : TcpListener
    {
        /// <summary>
		/// Create a new object with default local address and port.
		/// </summary>
        public SslTcpListener()
        {
        }

        /// <summary>
		/// Create a new object with the given address and port.
		/// </summary>
		/// <param name="localaddr">the local IP address to listen on</param>
		/// <param name="port">the local port to listen on</param>
		public SslTcpListener(IPAddress localaddr, int port) : base(localaddr, port)
        {
        }

        /// <summary>
		/// Asynchronously complete accepting an incoming connection.  Returns an already-connected SslTcpClient.
		/// </summary>
		/// <param name="asyncResult">the async return variable created when the accept was begun.</param>
		/// <returns></returns>
		public override ITransportClient EndAccept(IAsyncResult asyncResult)
        {
            // A closed listener returns null before touching the underlying listener, so callers
            // must treat null as "no connection".
            if (Status == ConnectionStatus.Closed)
            {
                return null;
            }

            System.Net.Sockets.TcpClient client;
            try
            {
                // Any failure to complete the accept, including one raised because the listener
                // was stopped meanwhile, is turned into a null result instead of an exception.
                client = _TcpListener.EndAcceptTcpClient(asyncResult);
            }
            catch (Exception)
            {
                return null;
            }

            var c = new SslTcpClient(client);
            // The string form of the endpoint is kept alongside the parsed address, with the port
            // stripped off.
            string ip = RemovePort(client.Client.RemoteEndPoint.ToString());

            // Only an IPEndPoint yields an address and port; any other endpoint type leaves
            // AddressSource unset on the returned client.
            var look = client.Client.RemoteEndPoint as IPEndPoint;
            if (look != null)
            {
                c.AddressSource = new AddressSource(look.Address, ip, look.Port);
            }

            return c;
        }
    }
}
