/*
 * Runs a SerializedServer on a free loopback port and checks one full exchange with it. A raw
 * TcpClient writes a BinaryFormatter-serialized message, and the server's MessageReceived handler
 * records the connection and the message. The test then replies through SendMessage on that
 * recorded connection and reads the reply with the same formatter. Stopping the server must turn
 * its status Off and leave no client connections.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using WELTERIX.Common.Serializing;
using WELTERIX.Common.Util;
using Xunit;

namespace LorraLin.Tests.WELTERIXCommon
{
	public class SerializedServerTests
	{
		/// <summary>
		/// Marked Serializable so BinaryFormatter can write it. Client and server share this class,
		/// so the cast after reading works on both sides.
		/// </summary>
		[Serializable]
		public class TextMessage : SerializedMessage
		{
			public string Text;
		}

		[Fact]
		public void ClientMessageArrivesAndReplyGoesBackOverLoopback()
		{
			// Port 0 makes the system choose a free port. The probe listener is stopped at once so
			// the server can bind that port itself.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();

			SerializedServer server = new SerializedServer { ServerIP = "127.0.0.1", ServerPort = port, ThreadedLogManager = new ThreadedLogManager(new LogManager()) };
			SerializedClientConnection sender = null;
			SerializedMessage received = null;
			ManualResetEvent arrived = new ManualResetEvent(false);
			// The handler may run on another thread. The test therefore waits on the event before
			// it reads the captured fields.
			server.MessageReceived += (connection, message) => { sender = connection; received = message; arrived.Set(); };

			Assert.True(server.Start());
			Assert.Equal(SerializedServerStatus.On, server.Status);

			using (TcpClient client = new TcpClient("127.0.0.1", port))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(client.GetStream(), new TextMessage { Text = "ping" });

				Assert.True(arrived.WaitOne(5000));
				Assert.Equal("ping", ((TextMessage)received).Text);
				Assert.Equal(1, server.CountClientConnections);

				// SendMessage needs the server-side connection object, which only the handler
				// captured.
				Assert.True(server.SendMessage(sender, new TextMessage { Text = "pong" }));
				// Without a timeout, Deserialize would block for good if no reply came. With it,
				// the read fails after 5 seconds.
				client.ReceiveTimeout = 5000;
				Assert.Equal("pong", ((TextMessage)formatter.Deserialize(client.GetStream())).Text);
			}

			server.Stop();
			Assert.Equal(SerializedServerStatus.Off, server.Status);
			Assert.Equal(0, server.CountClientConnections);
		}
	}
}
