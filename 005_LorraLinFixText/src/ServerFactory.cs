/*
 * Builds a FixServer that has FixFactory_44, its own encoder and decoder, and one receive poll
 * shared by all accepted clients, then attaches a TcpListener made by either SetupTcp overload.
 * Build assigns the listener again, so the last SetupTcp call decides which one is used.
 */
using System.Net;
using LorraLin.ClientServer;
using LorraLin.Fix.Utils;


namespace LorraLin.Fix.Text
{
	public class ServerFactory
	{
		private TcpListener _tcpListener;
		private FixServer _server;

		public ServerFactory()
		{
			FixEncoder encoder = new FixEncoder();
			FieldSource decoder = new FieldSource();
            FixFactory_44 factory = new FixFactory_44();
			factory.Init();

			_server = new FixServer(encoder, decoder);
			_server.Factory = factory;
			// Accepted clients are read by one poll thread that runs while there are clients.
			_server.SingleReceivePool = new TcpReceivePoll { ThreadType = ThreadTypes.AutoStartAndStop };
		}

		public TcpListener TcpListener {
			get { return _tcpListener; }
		}
		
		public void SetupTcp(int port)
		{
			_tcpListener = new TcpListener(IPAddress.Any, port);
			_server.Listener = _tcpListener;
		}

		public void SetupTcp(string hostNameOrIpAddress, int port)
		{
			IPAddress ipAddr = null;
			IPAddress[] addresses = Dns.GetHostAddresses(hostNameOrIpAddress);
			// The last IPv4 address in the resolved list is kept, and other address families are
			// skipped.
			foreach (IPAddress addr in addresses)
			{
				if (addr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
				{
					ipAddr = addr;
				}
			}

			// This overload leaves the server without the listener until Build assigns it.
			_tcpListener = new TcpListener(ipAddr, port);
		}

		public FixServer Build()
		{
			_server.Listener = _tcpListener;
			return _server;
		}
	}
}
